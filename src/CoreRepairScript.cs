/*
 * Puts the core into a timed stunned state when a player bullet hits it. The component starts
 * disabled, and being enabled means "stunned". On a hit it hides the laser sprites and switches
 * off the attack, beam and rotation scripts. It also calls Repair on both barrier rings. Update
 * then pulses the sprite between white and red. Once the pulse is back at white and damagedTime
 * has passed, Reset restores everything.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoreRepairScript : MonoBehaviour {

    public GameObject innerBarriers;
    public GameObject outerBarriers;
    public GameObject Laser;
    public GameObject LaserHit;


    float colorLimit = 0.5f;
    CoreRotationFollow rotationScript;
    CoreScript coreScript;
    BeamScript beamScript;
    SpriteRenderer renderer;
    SpriteRenderer laserRenderer;
    SpriteRenderer laserHitRenderer;
    float currentColor;

    float damagedTime = 5;

    float damagedEndTime;

    bool goingDown;

	// Use this for initialization
	void Start () {
        rotationScript = GetComponent<CoreRotationFollow>();
        coreScript = GetComponent<CoreScript>();
        beamScript = GetComponent<BeamScript>();
        renderer = GetComponent<SpriteRenderer>();
        laserRenderer = Laser.GetComponent<SpriteRenderer>();
        laserHitRenderer = LaserHit.GetComponent<SpriteRenderer>();

        enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
        // Reads the current green value clamped to [0.5, 1], so a step that overshoots either
        // bound lands exactly on it.
        currentColor = Mathf.Max(Mathf.Min(renderer.color.g, 1), colorLimit);
        
        // Reverses at each bound. Starting from a white sprite with goingDown false, the first
        // frame reads 1, flips to downward and steps to 0.99.
        if ((goingDown && currentColor == colorLimit) || (!goingDown && currentColor == 1)){
            goingDown = !goingDown;
        }
        
        currentColor += goingDown ? -0.01f : 0.01f;

        renderer.color = new Color(1, currentColor, currentColor, 1);

        // Ends only at the top of a pulse, so the sprite is back to full colour when control
        // returns.
        if (currentColor >= 1 && damagedEndTime < Time.time)
        {
            Reset();
        }
        
	}

    void OnTriggerEnter2D(Collider2D collider){
        // Checking !enabled means a hit while already stunned does not restart the timer or repeat
        // the repairs.
        if (collider.name == "PlayerBullet" && !enabled){
            enabled = true;
            laserRenderer.enabled = false;
            laserHitRenderer.enabled = false;
            coreScript.enabled = false;
            beamScript.enabled = false;
            rotationScript.enabled = false;
            goingDown = false;
            damagedEndTime = Time.time + damagedTime;
            innerBarriers.GetComponent<InnerBarrierScript>().Repair();
            outerBarriers.GetComponent<OuterBarrierScript>().Repair();
        }
    }

    void Reset()
    {
        laserRenderer.enabled = true;
        laserHitRenderer.enabled = true;
        Debug.Log("Reset");
        enabled = false;
        rotationScript.enabled = true;
        coreScript.enabled = true;
        beamScript.enabled = true;
    }
}
