/*
 * Holds the damage one player bullet deals; barrier blocks read it when hit.
 */
using UnityEngine;

public class BulletDamage : MonoBehaviour {

    public int damage = 10;

    public int GetDamage()
    {
        return damage;
    }
   
}
