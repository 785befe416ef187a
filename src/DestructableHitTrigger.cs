/*
 * Pushes this rigidbody upward when an object tagged Bullet hits it. Setting testTrigger spawns a
 * projectile from addForcePoint.
 */
using UnityEngine;

public class DestructableHitTrigger : MonoBehaviour
{
	
	public float bulletForce;
	
	public bool testTrigger;
	
	public Transform addForcePoint;
	
	public Rigidbody projectilePrefab;
	
	public void Update()
	{
		if(testTrigger)
		{
			testTrigger = false;
			
			Rigidbody shotObj = Instantiate ( projectilePrefab,addForcePoint.position,addForcePoint.rotation) as Rigidbody;
			shotObj.AddForce (addForcePoint.forward * 500000);
		}
	}

	void OnCollisionEnter(Collision col) {
		print("bullet");

		if(col.transform.tag == "Bullet")
		{
			print("bullet");
			// Acceleration mode ignores mass, so bulletForce gives the same push whatever the body
			// weighs.
			rigidbody.AddForce(Vector3.up * bulletForce, ForceMode.Acceleration);
		}
	}
}
