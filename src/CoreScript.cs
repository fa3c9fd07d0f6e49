/*
 * Runs the core's attacks every physics step. First it advances a fixed cycle of extra attacks.
 * Then it casts two rays along its up axis and fires on two cooldowns. The player-only ray
 * stretches the laser sprite to the player and triggers the slow shot, even through barriers. The
 * fast shot needs the first hit against players and barriers to be the player. ExtraAttackEndTime
 * is shared with BeamScript, which sets it when a beam ends.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class CoreScript : MonoBehaviour {
    public float ExtraAttackEndTime;

    public GameObject Laser;
    public GameObject BeamHit;

    

    float _attackCooldownEndTime;
    float _slowAttackCooldownEndTime;

    float _attackCooldownDuration = 0.2f;
    float _slowAttackCooldownDuration = 1f;
    float _extraAttackAirDuration = 3f;
    float _extraAttackMineDuration = 3f;

    bool _isScalingBeam;
    BeamScript _beamScript;
    

    Vector2 _originalBeamSize;
    Vector3 _originalBeamPosition;
    
    LayerMask _playerBarriersMask;
    LayerMask _playerMask;
    
    SpriteRenderer _beamRender;
    SpriteRenderer _beamHitRender;

    /// <summary>
    /// Eight-step cycle; the index only grows and is taken modulo the count, e.g. index 9 gives 9 %
    /// 8 = 1, "Air".
    /// </summary>
    private List<string> ExtraAttacksRotation = new List<string>{
        "Air",
        "Air",
        "Mines",
        "Beam",
        "Mines",
        "Air",
        "Beam",
        "Mines",
    };
    private int ExtraAttackRotationIndex;
	
	
	void Start () {
        _beamRender = Laser.GetComponent<SpriteRenderer>();
        _beamHitRender = BeamHit.GetComponent<SpriteRenderer>();
        // Layer index turned into a bitmask; the second mask ORs the Player and Barriers bits.
        _playerMask = 1 << LayerMask.NameToLayer("Player");
        _playerBarriersMask = (1 << LayerMask.NameToLayer("Player")) | (1 << LayerMask.NameToLayer("Barriers"));
        // First extra attack comes 3 seconds after start.
        ExtraAttackEndTime = Time.time + 3;
        _beamScript = GetComponent<BeamScript>();
        // Saved so the laser can be shrunk back when the player leaves the ray.
        _originalBeamSize = _beamRender.size;
        _originalBeamPosition = Laser.transform.localPosition;
    }
    

    void FixedUpdate()
    {
        ExtraAttack();

        // Distance is unlimited, so the 15 only scales the direction. The first hit on either
        // layer decides whether the fast shot has a clear line.
        RaycastHit2D knockDownRay = Physics2D.Raycast(transform.position, transform.up * 15, Mathf.Infinity, _playerBarriersMask);

        RaycastHit2D killRay = Physics2D.Raycast(transform.position, transform.up * 15, Mathf.Infinity, _playerMask);

        if (killRay && killRay.transform.tag == "Player")
        {
            _beamHitRender.enabled = true;
            
            BeamHit.transform.position = killRay.point;
            
            // Stretches the laser to the hit distance plus 0.2 and shifts it up by half the
            // distance to centre it. E.g. a distance of 4 gives height 4.2 and a +2 offset.
            _beamRender.size = new Vector2(_originalBeamSize.x, killRay.distance + 0.2f);
            
            Vector3 extraPos = new Vector3(transform.localPosition.x, transform.localPosition.y + killRay.distance / 2, transform.localPosition.z);

            Laser.transform.localPosition = extraPos;
            _isScalingBeam = true;
            // Slow shot: at most once per second while the player is in the ray, even behind
            // barriers.
            if (_slowAttackCooldownEndTime <= Time.time)
            {
                SlowFire();
            }
        }
        else if(!killRay && _isScalingBeam){
            
            Laser.transform.localPosition = _originalBeamPosition;
            _beamRender.size = _originalBeamSize;
            _beamHitRender.enabled = false;
        }

        // Fast shot: every 0.2 seconds, only when no barrier is nearer than the player.
        if (knockDownRay && knockDownRay.transform.tag == "Player" && _attackCooldownEndTime <= Time.time)
        {
            Fire();
        }

        Debug.DrawRay(transform.position, transform.up * 15, Color.green, Time.deltaTime, false);

        
    }

    void ExtraAttack(){
        // No new extra attack starts while a beam is active.
        if(ExtraAttackEndTime <= Time.time && _beamScript.UsingBeam == 0){
            switch (ExtraAttacksRotation[ExtraAttackRotationIndex % ExtraAttacksRotation.Count])
            {
                case "Air":
                    AirAttack();
                    break;
                case "Mines":
                    MinesAttack();
                    break;
                case "Beam":
                    // BeamScript returns control through ExtraAttackEndTime when the beam ends, so
                    // this case sets no end time here.
                    _beamScript.Attack();
                    break;
            }

            ExtraAttackRotationIndex++;
            
        }
    }
    void Fire()
    {
        _attackCooldownEndTime = Time.time + _attackCooldownDuration;

        GameObject bullet = (GameObject)Instantiate(Resources.Load("CoreBullet1"));
        bullet.transform.rotation = transform.rotation;
        bullet.transform.position = transform.position;
        bullet.tag = "Bullet";
        
    }
    
    void SlowFire()
    {
        _slowAttackCooldownEndTime = Time.time + _slowAttackCooldownDuration;

        GameObject bullet = (GameObject)Instantiate(Resources.Load("CoreBullet1"));
        bullet.transform.rotation = transform.rotation;
        bullet.transform.position = transform.position;
        bullet.tag = "Bullet"; 
    }

    void AirAttack(){
        for (int i = 0; i < 3; i++)
        {
            GameObject bullet = (GameObject)Instantiate(Resources.Load("Rocket"));
            bullet.transform.position = transform.position;
            bullet.transform.rotation = transform.rotation;
            // (i-1)*45 gives -45, 0 and +45 degrees: a three-rocket fan.
            bullet.transform.Rotate(0, 0, (i-1) * 45);
        }
        ExtraAttackEndTime = Time.time + _extraAttackAirDuration;
    }

    void MinesAttack(){
        // Beams share the WillKill tag, so the name filter picks out mines only. Earlier mines are
        // sent at the player and slowed.
        foreach(GameObject go in GameObject.FindGameObjectsWithTag("WillKill")){
            if(go.name == "Mine"){
                MineScript mine = go.GetComponent<MineScript>();
                mine.target = GameObject.FindGameObjectWithTag("Player").transform;
                mine.Slow();
            }
        }

        // Four new mines, one for each object MineTarget1 to MineTarget4. They are named "Mine" so
        // the next wave finds them.
        for (int i = 1; i < 5; i++)
        {
            GameObject mine = (GameObject)Instantiate(Resources.Load("MineA"));
            mine.GetComponent<MineScript>().target = GameObject.Find("MineTarget" + i).transform;
            mine.transform.position = transform.position;
            mine.name = "Mine";
        }
        Debug.Log("Mines attack");
        ExtraAttackEndTime = Time.time + _extraAttackMineDuration;
    }
}
