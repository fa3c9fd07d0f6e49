using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Flies by the on-screen controls, always faces the core, fires while Fire is held and ends the
/// game when a core bullet, rocket, mine or beam touches it.
/// </summary>
public class PlayerScript : MonoBehaviour {

    public Transform core;
    public GameScript gameScript;
    public float speed = 3f;
    public float boostSpeed = 6f;

    float _fireCooldownEndTime;
    float _fireCooldownDuration = 0.2f;
    Rigidbody2D _body;

	void Start () {
        _body = GetComponent<Rigidbody2D>();
	}

	void Update () {
        float currentSpeed = CrossPlatformInputManager.GetButton("Boost") ? boostSpeed : speed;
        _body.velocity = new Vector2(CrossPlatformInputManager.GetAxis("Horizontal"), CrossPlatformInputManager.GetAxis("Vertical")) * currentSpeed;

        // As CoreRotationFollow turns the core, but at once: the up axis points at the core.
        Vector3 vectorToCore = core.position - transform.position;
        float angle = Mathf.Atan2(vectorToCore.y, vectorToCore.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.AngleAxis(angle - 90, Vector3.forward);

        if (CrossPlatformInputManager.GetButton("Fire") && _fireCooldownEndTime <= Time.time)
        {
            Fire();
        }
	}

    void Fire()
    {
        _fireCooldownEndTime = Time.time + _fireCooldownDuration;

        GameObject bullet = (GameObject)Instantiate(Resources.Load("PlayerBullet"));
        bullet.transform.rotation = transform.rotation;
        bullet.transform.position = transform.position;
        bullet.name = "PlayerBullet";
    }

    void OnTriggerEnter2D(Collider2D collider){
        if (collider.tag == "Bullet" || collider.tag == "WillKill"){
            gameScript.GameOver();
        }
    }
}
