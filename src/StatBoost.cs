/*
 * A floating stat pickup. Setup shows its sprites, picks the material and particle tint for
 * statType, and records the base height. Update bobs it on a sine wave. Once it is older than half
 * a second, a touching Player collects it, which raises that weapon stat.
 */
using UnityEngine;

public class StatBoost : MonoBehaviour
{
	public	WeaponStats			statType;

	public Renderer sprite;
	public ParticleSystem particles;

	public Material[] statMaterials;
	public Chest chest;
	public GameObject sprites;

    private PickupText _text;

	private float _riseTime = 3f;
	private float _riseAmount = 0.1f;
	private float _defaultY;

	private float _riseTimer;
	private float _lifeTime;

	public void Setup()
	{
		sprites.SetActive(true);
		Color c = Constants.GetColorFromStat(statType);
		// The array is indexed by the enum value, so it needs one material per WeaponStats entry,
		// in enum order.
		sprite.material = statMaterials[(int)statType];
		particles.startColor = new Color(c.r, c.g, c.b, 0.25f);
		particles.Simulate(1f);
		_defaultY = transform.position.y;
	}
	
	private void Update()
	{
		_lifeTime += Time.deltaTime;
		_riseTimer += Time.deltaTime;
		if (_riseTimer > _riseTime)
		{
			_riseTimer %= _riseTime;
		}
		// One full bob takes 3 seconds and moves 0.1 units up and down. Setup must run before
		// this, or the bob centres on height 0.
		transform.position = new Vector3(transform.position.x, _defaultY + Mathf.Sin(_riseTimer / _riseTime * Mathf.PI * 2) * _riseAmount, transform.position.z);
	}

	void Collect()
	{
        Weapon.instance.IncreaseStat(statType);
        chest.PlayPickup();
		Destroy(gameObject);
	}

	void OnTriggerStay(Collider other)
	{
        if (_lifeTime > 0.5f && other.tag == "Player")
		{
			Collect();
		}
	}
}
