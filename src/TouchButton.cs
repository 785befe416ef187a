/*
 * Base tap button. The required BoxCollider lets Unity call OnMouseDown, which subclasses
 * override.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class TouchButton : MonoBehaviour
{
	public virtual void OnMouseDown()
	{
		Debug.Log ("Pressed!");
	}
}
