/*
 * Scrolls a material's main texture, and optionally its bump and height maps, by adding 0.1 to
 * both offset axes each frame and multiplying the result by speed.
 */
using UnityEngine;

public class MyUIAnimator : MonoBehaviour {

	public Material mat;
	public float speed;
	public Vector2 offset ;
	public bool IsBump, IsHeight;

	
	void Start () {
	}
	
	void Update () {

		offset = new Vector2 (offset.x +0.1f, offset.y+0.1f);
		mat.SetTextureOffset ("_MainTex", offset * speed);

		if (IsBump == true) {
			mat.SetTextureOffset ("_BumpMap", offset * speed);
		}

		if(IsHeight == true) {
			mat.SetTextureOffset ("_HeightMap", offset * speed);
		}
	}
}
