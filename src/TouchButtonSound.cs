using UnityEngine;
using System.Collections;

/// <summary>
/// On tap, plays its AudioSource and shows the enable object. After half a second the Stop
/// coroutine hides it again.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class TouchButtonSound : MonoBehaviour
{
	public GameObject enable;

	public virtual void OnMouseDown()
	{
		GetComponent<AudioSource>().Play();
		enable.SetActive(true);
		StartCoroutine("Stop");
	}

	IEnumerator Stop()
	{
		yield return new WaitForSeconds(0.5f);
		enable.SetActive(false);
	}
}
