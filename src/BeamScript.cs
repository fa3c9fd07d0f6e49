/*
 * Runs the core's beam attack as a three-state machine in UsingBeam: 0 idle, 1 aligning and
 * shaking, 2 beams out. Attack() switches off CoreRotationFollow and aims at the nearest right
 * angle. After ShakeDuration, Update spawns a cross of two lethal beams. After BeamDuration,
 * BeamEnd removes them and hands the next attack time back to CoreScript. CoreScript waits while
 * UsingBeam is not 0.
 */
using UnityEngine;

public class BeamScript : MonoBehaviour {

    public float ExtraAttackBeamDuration = 1;
    public float BeamDuration = 2;
    public float ShakeDuration = 1.5f;

    public int UsingBeam = 0;
    public float BeamEndTime;
    public float ShakeEndTime;
    public Quaternion BeamRotationTarget;

    GameObject _hBeam, _vBeam;
    CoreScript _coreScript;
    CoreRotationFollow _rotationScript;


    // Use this for initialization
    void Start () {
        _coreScript = GetComponent<CoreScript>();
        _rotationScript = GetComponent<CoreRotationFollow>();
       
    }
	
	
    /// <summary>
    /// Only starts from the idle state; a call during a beam just re-enables the component.
    /// </summary>
    public void Attack(){
        enabled = true;
        if(UsingBeam == 0){
            _rotationScript.enabled = false;
            // Rounds to the nearest multiple of 90, e.g. 130 / 90 = 1.44 rounds to 1, giving 90
            // degrees.
            float z = Mathf.Round(transform.eulerAngles.z / 90) * 90;

            BeamRotationTarget = Quaternion.AngleAxis(z, Vector3.forward);
            ShakeEndTime = Time.time + ShakeDuration;
            
            UsingBeam = 1;
        }
    }
    
    
	// Update is called once per frame
	void Update () {
        if (UsingBeam == 1){
            
            transform.rotation = Quaternion.RotateTowards(transform.rotation, BeamRotationTarget, Time.deltaTime * _rotationScript.speed);
            // Sets an absolute position each frame, jittering up to 0.06 units around the world
            // origin rather than around the previous position.
            transform.position = new Vector3(Random.Range(-0.06f, 0.06f), Random.Range(-0.06f, 0.06f), 0);
            
            if (ShakeEndTime < Time.time){
                transform.rotation = BeamRotationTarget;
                transform.position = Vector3.zero;
                
                _hBeam = (GameObject)Instantiate(Resources.Load("Beam"));
                _hBeam.transform.position = transform.position;
                _hBeam.name = "Beam";
                _hBeam.tag = "WillKill";
                
                _vBeam = (GameObject)Instantiate(Resources.Load("Beam"));
                _vBeam.transform.position = transform.position;
                // The second beam turns 90 degrees from the first, so together they cover both
                // axes.
                _vBeam.transform.Rotate(0, 0, 90);
                _vBeam.name = "Beam";
                _vBeam.tag = "WillKill";
                
                UsingBeam = 2;
                BeamEndTime = Time.time + BeamDuration;
                
            }
        }
        else if(UsingBeam == 2){
            if(BeamEndTime < Time.time){
                BeamEnd();
            }
        }
        
        
    }
    
    void BeamEnd(){
        _rotationScript.enabled = true;
        Destroy(_vBeam);
        Destroy(_hBeam);
        UsingBeam = 0;
        // Delays the next extra attack in CoreScript by ExtraAttackBeamDuration from the moment
        // the beam ends.
        _coreScript.ExtraAttackEndTime = Time.time+ExtraAttackBeamDuration;
        enabled = false;
    }
}
