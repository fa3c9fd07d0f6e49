using UnityEngine;

/// <summary>
/// A mine flies to its target. CoreScript hands earlier mines the player as target and slows them.
/// </summary>
public class MineScript : MonoBehaviour {

    public Transform target;
    public float speed = 3f;

	void Update () {
        transform.position = Vector3.MoveTowards(transform.position, target.position, speed * Time.deltaTime);
	}

    public void Slow(){
        speed = speed / 2;
    }
}
