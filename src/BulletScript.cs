/*
 * Moves the object along its local up axis at speed units per second.
 */
using UnityEngine;

public class BulletScript : MonoBehaviour {


    public float speed = 10f;

	void Start () {
		
	}
	

	void Update () {
		
        transform.position += transform.up * Time.deltaTime * speed; 
        
        
        
	}
}
