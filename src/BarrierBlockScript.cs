/*
 * A rotating barrier segment that loses health to player bullets, fades its sprite as health drops
 * and switches off its polygon collider at zero health. Repair() only sets an end time; Update
 * does the rest. While the repair runs, Update flickers the sprite, and once the time passes it
 * restores colour, full health and the collider. Objects named "InnerBarrier" spin the other way.
 */
using UnityEngine;

public class BarrierBlockScript : MonoBehaviour {

    public float rotationSpeed = 20f;
    bool repairing = false;
    float endRepairTime;
    int health = 100;
    bool alive = true;
    float repairTime = 3;
    private SpriteRenderer renderer;

    int rotationDirection = 1;
  
  
	void Start () {
        renderer = GetComponent<SpriteRenderer>();
        if(gameObject.name == "InnerBarrier")
        {
            rotationDirection = -1;
        }
    }
	
	void Update () {
        transform.Rotate(0, 0, rotationSpeed * Time.deltaTime * rotationDirection); 

        // The time check comes before the flicker so the frame that ends the repair leaves the
        // sprite plain white.
        if (endRepairTime < Time.time && repairing)
        {
            renderer.color = Color.white;
            repairing = false;
            health = 100;
            Revive();
        }
        
        if (repairing && health < 100){
            renderer.color = new Color(1, 1, 1, Random.Range(0.0f, 1));
        }
            

    }
    
    void OnTriggerEnter2D(Collider2D collider){
        if (collider.transform.name == "PlayerBullet"){
            TakeDamage(collider.GetComponent<BulletDamage>().GetDamage());
            Destroy(collider.gameObject);
        }
    }
    
    void TakeDamage(int dmg){
        // Hits during a repair do no damage.
        if (repairing){
            return;
        }
        
        health -= dmg;
        // Alpha follows health, e.g. 70 health gives alpha 0.7; at zero or below the block is
        // invisible.
        renderer.color = new Color(1, 1, 1, health/100.0f);
        
        if (health <= 0){
            Kill();
        }
        
        
    }    
    public void Repair(){
        endRepairTime = Time.time + repairTime;
        repairing = true;
    }
    
    void Kill(){
        alive = false;
        GetComponent<PolygonCollider2D>().enabled = false;
    }

    void Revive()
    {
        alive = true;
        GetComponent<PolygonCollider2D>().enabled = true;

    }
}
