/*
 * Builds a ring of eight inner barrier blocks at the origin, turned 0 to 315 degrees in 45-degree
 * steps, on layer 9. The name "InnerBarrier" makes BarrierBlockScript spin them in reverse. Repair
 * forwards to every block.
 */
using System.Collections.Generic;
using UnityEngine;

public class InnerBarrierScript : MonoBehaviour {

    private List<GameObject> barriers = new List<GameObject>();

	void Start () {
        for (int i = 0; i < 8; i++)
        {
            GameObject barrier = (GameObject)Instantiate(Resources.Load("BarrierInner1"));
            barrier.transform.position = Vector3.zero;
            barrier.transform.Rotate(0, 0, 45*i);
            barrier.layer = 9; 
            barrier.name = "InnerBarrier";
            barriers.Add(barrier);
        }
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void Repair(){
        foreach(GameObject barrier in barriers){
            // Each spawned block must carry BarrierBlockScript.
            barrier.GetComponent<BarrierBlockScript>().Repair();
        }
    }
}
