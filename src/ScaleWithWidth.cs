/*
 * Scales the object by screen aspect relative to 4:3, blended by factor. At 16:9 with factor 0.5,
 * the scale is about 1.17 times the start.
 */
using UnityEngine;

public class ScaleWithWidth : MonoBehaviour
{
	public float factor = 1f;
	private Vector3 _startScale;
	void Start () 
	{
		_startScale = transform.localScale;
	}
	
	// Update is called once per frame
	void Update () 
	{
		float defRatio = 4f / 3f;
		float yR = (float)Screen.width / Screen.height / defRatio;
		transform.localScale = _startScale * (factor * yR + (1f - factor));
	}
}
