/*
 * Sets the chest on the ground below it. The first time the player or a bullet touches it, it
 * plays its sound and open animation and spawns one stat boost. A quarter second later it turns
 * off its hit collider.
 */
using UnityEngine;

public class Chest : MonoBehaviour
{
	public bool opened;
	public Transform statBoostPrefab;
	public BoxCollider hitCollider;
	public AudioClip pickup;
	
	private float openTimer = 0.25f;
	
	private void Start()
	{
		Vector3 pos = transform.position;
		RaycastHit hit;
		
		if(Physics.Raycast(transform.position, Vector3.down, out hit))
		{
			// Drops by the ray distance to reach the surface, then lifts 0.55 above it; z is set
			// to 0 even when the ray hits nothing.
			pos.y -= hit.distance;
			pos.y += 0.55f;
		}
		
		pos.z = 0;
		
		transform.position = pos;
	}
	
	private void OnTriggerEnter(Collider other)
	{
		if(!opened)
		{
			if(other.tag == "Player" || other.tag == "Bullet")
			{
				GetComponent<AudioSource>().Play();

				GetComponent<Animator>().SetTrigger("Open");
				opened = true;
				
				StatBoost boost = ((Transform)Instantiate(statBoostPrefab, transform.position + new Vector3(0, 0.75f, -0.2f), Quaternion.identity)).GetComponent<StatBoost>();
				boost.chest = this;
				// The integer overload of Range excludes its upper bound, so stat is 0 to 4.
				int stat = Random.Range(0, 5);
				Debug.Log(stat);
				boost.statType = (WeaponStats)stat;

				boost.Setup();
			}
		}
	}

	public void Update()
	{
		if(opened && openTimer > 0)
		{
			openTimer -= Time.deltaTime;
			if(openTimer <= 0)
			{
				hitCollider.enabled = false;
			}
		}
	}

	public void PlayPickup()
	{
		GetComponent<AudioSource>().PlayOneShot(pickup);
	}
}
