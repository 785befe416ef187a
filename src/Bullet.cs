using UnityEngine;

public class Bullet : MonoBehaviour {

	public Weapon sender;
	
	private float _speed;
	private float _life;
	private Vector3 _momentum;
	public bool hasBeenShot = false;
	
	private float _shotDistance;
	private float _lifeTime;
	
	/// <summary>
	/// Must be called before movement starts; speed and life come from the weapon, and sideways
	/// momentum is cut to a fifth.
	/// </summary>
	public void Shoot(Weapon s, Vector3? momentum = null)
	{
		sender = s;
		hasBeenShot = true;
		_speed = sender.shotSpeed;
		_life = sender.range;
		_momentum = momentum ?? Vector3.zero;
		_momentum.x *= 0.2f;
	}
	
	public bool shotTestTrigger;
	
	public void Update()
	{
		if(shotTestTrigger)
		{
			Shoot(sender);
			shotTestTrigger = false;
		}
		if(hasBeenShot)
		{
		
			Vector3 heading = transform.forward * _speed;
			heading += _momentum;
		
			// Speed and momentum are per frame at 30 frames a second, as for the weapon's projectiles,
			// so the step is scaled by deltaTime and travel speed does not depend on frame rate.
			heading *= 30 * Time.deltaTime;
			transform.position += heading;			
			
			Vector3 expand = Vector3.one * sender.spread * Time.deltaTime * sender.shotSpeed;
			expand.x *= 0.25f;
			expand.z *= 0.25f;
			transform.localScale += expand;
						
			_shotDistance += heading.magnitude;
			_lifeTime += Time.deltaTime;
		
			// Range is used both as a distance cap and as a time cap in seconds, whichever is
			// reached first; bullets more than 12 units below the player's parent are also
			// removed.
			if(transform.position.y + 12 < Player.instance.transform.parent.position.y || _shotDistance > _life || _lifeTime > _life)
			{
				Destroy(gameObject);
			}
		}
	}
}
