/*
 * A close-range enemy that waits until the player comes within 5 units, then circles the player.
 * When hit it is pushed away; on death it fires eight projectiles in a star, may drop a health
 * item and is removed after 1 s.
 */
using UnityEngine;

public class SlimerPink : Enemy {
    public ProjectileStats projectileStats;
	private float _hitTime = 0.5f;
    private float _hitCounter = 0;
    int angle;
    bool _playerSpotted;

    public GameObject healthPrefab;//for dropping health item when enemy DIES
	
    // Update is called once per frame
    void Update () {
		if(enemyState == EnemyState.Dead){
			return;
		}
		if(enemyState == EnemyState.Hit){
			// During Hit the enemy is pushed straight away from the player at 5 units/s until .5 s
			// have passed.
			_hitCounter += Time.deltaTime;
			if(_hitCounter > _hitTime){
				SetEnemyState (EnemyState.Idle);
			}
			Vector3 pushVec = -(Player.instance.transform.position - transform.position).normalized;
			transform.position += pushVec * 5f * Time.deltaTime;
		}else if(!_playerSpotted){
            var distance = Vector3.Distance(Player.instance.transform.position, transform.position);
            if(distance < 5)
            {
                // Once spotted, the player stays spotted; nothing resets the flag.
                _playerSpotted = true;
            }
        }else{
            // The angle steps one degree per frame, not per second. The C# remainder keeps the
            // sign, so it runs 0, -1 ... -359 and back to 0.
            angle = (angle - 1) % 360;
            Vector3 angleVec = new Vector3(Mathf.Sin(Mathf.Deg2Rad * angle), Mathf.Cos(Mathf.Deg2Rad * angle));
            angleVec.Normalize();
            var goal = Player.instance.transform.position + angleVec * 3;
            goal.z = -2f;
            var distance = Vector3.Distance(goal, transform.position);
			Vector3 moveVec;
            if (distance > 0f)
            {
                moveVec = (goal - transform.position).normalized;
                // Speed is 4 times the natural log of the distance to the goal. It is 0 at 1 unit
                // and turns negative below that, pushing the enemy back, so it settles about 1
                // unit from a goal on the 3-unit circle.
                transform.position += moveVec * 4 * Mathf.Log(distance) * Time.deltaTime;
            }
        }
    }
	
	public override void SetEnemyState(EnemyState state){
        base.SetEnemyState (state);
		// Switches on the state just stored by the base call.
		switch(enemyState){
		case EnemyState.Dead:
            Explode();
            Destroy (gameObject, 1);
            // The check uses Unity's object-to-bool conversion, so a prefab that is not
            // assigned or has been destroyed spawns nothing.
            if (healthPrefab)
            {
                Instantiate(healthPrefab, transform.position, Quaternion.identity); //instantiate health item when enemy turns DEAD
            }
            _animator.SetTrigger ("Dead");
			break;
		case EnemyState.Hit:
			_hitCounter = 0f;
			_animator.SetTrigger ("Hit");
            // Random.Range with ints excludes the upper bound, so HitState is 0 or 1.
            _animator.SetInteger("HitState", Random.Range(0, 2));
            break;
		}
	}

    /// <summary>
    /// Eight shots at 45 degree steps, going clockwise from straight up, fired from the enemy's
    /// position at z -1.
    /// </summary>
    void Explode()
    {
        var pos = transform.position;
        pos.z = -1;
        ProjectileManager.instance.FireProjectile(projectileStats, pos, Vector3.up);
        ProjectileManager.instance.FireProjectile(projectileStats, pos, new Vector3(1, 1).normalized);
        ProjectileManager.instance.FireProjectile(projectileStats, pos, Vector3.right);
        ProjectileManager.instance.FireProjectile(projectileStats, pos, new Vector3(1, -1).normalized);
        ProjectileManager.instance.FireProjectile(projectileStats, pos, Vector3.down);
        ProjectileManager.instance.FireProjectile(projectileStats, pos, new Vector3(-1, -1).normalized);
        ProjectileManager.instance.FireProjectile(projectileStats, pos, Vector3.left);
        ProjectileManager.instance.FireProjectile(projectileStats, pos, new Vector3(-1, 1).normalized);
    }
}
