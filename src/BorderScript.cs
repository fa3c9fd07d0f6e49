using UnityEngine;

public class BorderScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
    

    void Update () {
		
	}
    
    
    
    /// <summary>
    /// Removes bullets that leave the screen. Core bullets carry the "Bullet" tag and player
    /// bullets are matched by name.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collider){
         // If the colliding object is a bullet...
        if (collider.tag == "Bullet" || collider.name == "PlayerBullet"){
             Destroy (collider.gameObject);       //... destroy it.
        }      
    }
}
