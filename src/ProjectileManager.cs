/*
 * A projectile pool keyed by ProjectileType. Start pre-creates projectileCount of each of the six
 * types as children. FireProjectile reuses the first inactive one of the requested type, or grows
 * the pool by one, then passes it to Projectile.Fire. Projectiles return to the pool by
 * deactivating themselves, and ProjectileStats carries the per-shot settings.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProjectileManager : MonoBehaviour {

	public static ProjectileManager instance;
	
	public Projectile slimeBallGreenPrefab;
	public Projectile slimeBallOrangePrefab;
	public Projectile slimeBallBluePrefab;
	public Projectile slimeBallPurplePrefab;
	public Projectile rainbowPrefab;
	public Projectile bulletPrefab;

	public Dictionary<ProjectileType, List<Projectile>> projectiles;
	public int projectileCount = 20;

	/// <summary>
	/// The map exists from Awake on, and any missing list is created on first use by
	/// AddNewProjectile.
	/// </summary>
	void Awake() {
		instance = this;
		projectiles = new Dictionary<ProjectileType, List<Projectile>>();
	}

	void Start() {
		for (int i = 0; i < projectileCount; i++) {
			AddNewProjectile(ProjectileType.SlimeBallGreen);
		}

		for (int i = 0; i < projectileCount; i++) {
			AddNewProjectile(ProjectileType.SlimeBallOrange);
		}

		for (int i = 0; i < projectileCount; i++) {
			AddNewProjectile(ProjectileType.SlimeBallBlue);
		}

		for (int i = 0; i < projectileCount; i++) {
			AddNewProjectile(ProjectileType.SlimeBallPurple);
		}

		for (int i = 0; i < projectileCount; i++) {
			AddNewProjectile(ProjectileType.Rainbow);
		}

		for (int i = 0; i < projectileCount; i++) {
			AddNewProjectile(ProjectileType.Bullet);
		}
	}

	private Projectile AddNewProjectile(ProjectileType type) {
		Projectile p = null;

		// Dictionary init check
		List<Projectile> pList;
		// TryGetValue leaves pList null for an absent type; the new list is then registered so
		// later lookups share it.
		projectiles.TryGetValue(type, out pList);
		if (pList == null) {
			pList = new List<Projectile>();
			projectiles.Add(type, pList);
		}
	

		switch(type) {
		case ProjectileType.SlimeBallGreen:
			p = Instantiate(slimeBallGreenPrefab) as Projectile;
			break;

		case ProjectileType.SlimeBallOrange:
			p = Instantiate(slimeBallOrangePrefab) as Projectile;
			break;

		case ProjectileType.SlimeBallBlue:
			p = Instantiate(slimeBallBluePrefab) as Projectile;
			break;

		case ProjectileType.SlimeBallPurple:
			p = Instantiate(slimeBallPurplePrefab) as Projectile;
			break;

		case ProjectileType.Rainbow:
			p = Instantiate(rainbowPrefab) as Projectile;
			break;

		case ProjectileType.Bullet:
			p = Instantiate(bulletPrefab) as Projectile;
			break;
		}

		p.transform.parent = transform;
		pList.Add(p);

		return p;
	}

	public Projectile FireProjectile(ProjectileStats stats, Vector3 origin, Vector3 direction) {
		// Find appropriate, available list
		Projectile p = null;
		List<Projectile> pList;
		projectiles.TryGetValue(stats.type, out pList);

		if (pList != null) {
			// Find available matching projectile
			for (int i = 0; i < pList.Count; i++) {
				// A projectile counts as free only once it is inactive. A dying one stays active
				// until its death time ends, so it is not reused.
				if (!pList[i].gameObject.activeInHierarchy) {
					p = pList[i];
					break;
				}
			}
		}
		// Add new one
		if (!p) {
			// When every projectile is busy the pool grows by one, and the lists never shrink.
			p = AddNewProjectile(stats.type);
		}

		// Fire
		p.Fire(stats, origin, direction);

		return p;
	}
}

/// <summary>
/// Serializable, so Unity shows and saves it as a field on components such as Shooter.
/// </summary>
[System.Serializable]
public class ProjectileStats {
	public Team team;
	public ProjectileType type;
	public float damage = 1;
	public float speed = 3f;
	public float lifeSpan = 8;
	public bool homing;
}
