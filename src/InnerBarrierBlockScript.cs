/*
 * A spinning block that loses health to player bullets, sets its sprite alpha to health/100 (e.g.
 * 40 health gives 0.4) and deactivates its whole GameObject at zero or below.
 */
using UnityEngine;

public class InnerBarrierBlockScript : MonoBehaviour {

    public float rotationSpeed = 20f;
    int health = 100;
    private SpriteRenderer renderer;
    

	// Use this for initialization
	void Start () {
        renderer = GetComponent<SpriteRenderer>();
    }
	
	// Update is called once per frame
	void Update () {
        transform.Rotate(0, 0, rotationSpeed * Time.deltaTime);
    }

    void OnTriggerEnter2D(Collider2D collider)
    {

        if (collider.transform.name == "PlayerBullet")
        {
            TakeDamage(collider.GetComponent<BulletDamage>().GetDamage());
            // The bullet is removed after its damage is applied.
            Destroy(collider.gameObject);
        }
    }
    

    void TakeDamage(int dmg)
    {

        health -= dmg;
        renderer.color = new Color(1, 1, 1, health / 100.0f);

        if (health <= 0)
        {
            gameObject.SetActive(false);
        }


    }
}
