using UnityEngine;

/// <summary>
/// Keeps collision true while a collider whose tag is in targetTags stays in the trigger. Any such
/// collider leaving sets it false, even if another is still inside.
/// </summary>
public class TriggerWithTag : MonoBehaviour 
{
	public string[] targetTags;
	
	public bool collision = false;
	
	public void OnTriggerStay(Collider other)
	{
		for (int i = 0; i < targetTags.Length; i++)
		{
			if (other.tag == targetTags[i])
			{
				collision = true;
				break;
			}
		}
	}
	
	public void OnTriggerExit(Collider other)
	{
		for (int i = 0; i < targetTags.Length; i++)
		{
			if (other.tag == targetTags[i])
			{
				collision = false;
				break;
			}
		}
	}
}
