using System.Collections.Generic;
using UnityEngine;

public class OuterBarrierScript : MonoBehaviour {

    private List<GameObject> barriers = new List<GameObject>();

	void Start () {
        // Eight blocks 45° apart form the outer ring. Only blocks named InnerBarrier spin the other
        // way, so these keep the default direction.
        for (int i = 0; i < 8; i++)
        {
            GameObject barrier = (GameObject)Instantiate(Resources.Load("BarrierOuter1"));
            barrier.transform.position = Vector3.zero;
            barrier.transform.Rotate(0, 0, 45*i);
            barrier.layer = 9;
            barrier.name = "OuterBarrier";
            barriers.Add(barrier);
        }
	}

    public void Repair(){
        foreach(GameObject barrier in barriers){
            barrier.GetComponent<BarrierBlockScript>().Repair();
        }
    }
}
