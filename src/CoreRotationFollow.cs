/*
 * Turns the object toward target by at most speed degrees per second and copies the result onto
 * Laser.
 */
using UnityEngine;

public class CoreRotationFollow : MonoBehaviour {

    public Transform target;

    public float speed = 30f;

    public GameObject Laser;
	// Use this for initialization
	void Start () {
    }

    void Update()
    {
        Vector3 vectorToTarget = target.position - transform.position;
        float angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
        // Atan2 measures from +x, while the sprite faces +y, hence the -90.
        Quaternion q = Quaternion.AngleAxis(angle - 90, Vector3.forward);
        transform.rotation = Quaternion.RotateTowards(transform.rotation, q, Time.deltaTime * speed);
        
        Laser.transform.rotation = transform.rotation;
	}
}
