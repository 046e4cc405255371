/*
 * Moves this rig smoothly toward the current player's fish each frame and eases the child camera
 * between two local offsets depending on depth.
 */
using UnityEngine;

public class FollowFish : MonoBehaviour {

	public Transform target;
	[Range(0f,100f)]
	public float speed = 12f;

    public GameObject realCam;

    private Vector3 camZone1 = new Vector3(6.6219f, 0.56f, -1.012f);
    private Vector3 camZone2  =new Vector3(6.6219f, 2f, -1.012f);
	// Use this for initialization
	void Start () {
		target = GameManager.instance.player[GameData.GetCurrentPlayerNo()].transform;
	}
	
	// Update is called once per frame
	void Update () {
		// Lerping by deltaTime × speed closes a share of the gap each frame: at 60 fps and speed
		// 12 that share is 0.2.
		transform.position = Vector3.Lerp(transform.position, target.position, Time.deltaTime * speed);

        if (transform.position.y <= -50)
        {
            realCam.transform.localPosition = Vector3.Lerp(realCam.transform.localPosition, camZone2, Time.deltaTime * 0.25f);
        }
        else
        {
            realCam.transform.localPosition = Vector3.Lerp(realCam.transform.localPosition, camZone1, Time.deltaTime * 0.25f);
        }

	}
}
