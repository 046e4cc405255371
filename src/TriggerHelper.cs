/*
 * Forwards this child collider's trigger hits, labelled with kindOfCollider, to the
 * WhaleController or FishAI on the parent, and to both if both exist.
 */
using UnityEngine;

public class TriggerHelper : MonoBehaviour {

	public string kindOfCollider;
	
	void OnTriggerEnter(Collider other)
	{
		if(transform.parent.GetComponent<WhaleController>())
		{
			transform.parent.GetComponent<WhaleController>().OnTriggerEnterHelper(other,kindOfCollider);
		}
		if(transform.parent.GetComponent<FishAI>())
		{
			transform.parent.GetComponent<FishAI>().OnTriggerEnterHelper(other,kindOfCollider);
		}
		
	}
}
