/*
 * A ranged enemy that starts circling the player at 5 units once it comes within 8. It turns to
 * face the player and mirrors its child Shooter's bursts in the Attacking animation flag. Death
 * removes the shooter object and the light at once, and the wisp itself after 1.5 s.
 */
using UnityEngine;

public class Wisp : Enemy {
	
	private Light _light;
	private Shooter _shooter;
	
	private bool _shooting;
	
	private float _hitCounter;
	/// <summary>
	/// Not assigned in this class, so it keeps its default of 0 and Hit ends on the first frame
	/// with any elapsed time.
	/// </summary>
	private float _hitTime;

    int angle;
    bool _playerSpotted;

    protected override void Awake () {
        base.Awake();
		_light = GetComponentInChildren<Light>();
		_shooter = GetComponentInChildren<Shooter>();
	}
	
	// Update is called once per frame
	void Update () {
		if(enemyState == EnemyState.Dead){
			return;
		}
		if(enemyState == EnemyState.Hit){
			_hitCounter += Time.deltaTime;
			if(_hitCounter > _hitTime){
				SetEnemyState (EnemyState.Idle);
			}
		}else if(!_playerSpotted){
			var distance = Vector3.Distance(Player.instance.transform.position, transform.position);
			if(distance < 8)
			{
				_playerSpotted = true;
			}
		}else{
			angle = (angle - 1) % 360;
			Vector3 angleVec = new Vector3(Mathf.Sin(Mathf.Deg2Rad * angle), Mathf.Cos(Mathf.Deg2Rad * angle));
            angleVec.Normalize();
            var goal = Player.instance.transform.position + angleVec * 5;
			goal.z = -2f;
			var distance = Vector3.Distance(goal, transform.position);
			Vector3 moveVec;
	        if (distance > 0f)
	        {
	            moveVec = (goal - transform.position).normalized;
	            // Same log-of-distance speed as the circling pattern in SlimerPink, times 6: zero
	            // at 1 unit and negative closer in, so the wisp hovers about 1 unit off its circle
	            // point.
	            transform.position += moveVec * 6 * Mathf.Log(distance) * Time.deltaTime;
	        }
	        // Faces the player by setting the sign of scale x while keeping its size; the write
	        // happens only when the sign changes.
	        var scale = Player.instance.transform.position.x - transform.position.x < 0f ? -1f : 1f;
            scale *= Mathf.Abs(transform.localScale.x);
	        if(transform.localScale.x != scale){
		        var localScale = transform.localScale;
		        localScale.x = scale;
		        transform.localScale = localScale;
	        }
        }
		
		// Pushes the shooter's burst state into the animator only when it changes; this runs in
		// every live state, Hit included.
		if(_shooter && _shooting != _shooter.burstsInProgress){
			_shooting = _shooter.burstsInProgress;
			_animator.SetBool("Attacking",_shooting);
		}
	}
	
	public override void SetEnemyState(EnemyState state){
        base.SetEnemyState (state);
		switch(enemyState){
		case EnemyState.Dead:
			Destroy (_shooter.gameObject);
			_animator.SetTrigger ("Dead");
			Destroy (_light);
			Destroy (gameObject, 1.5f);
			break;
		case EnemyState.Hit:
			_hitCounter = 0f;
			_animator.SetTrigger ("Hit");
            _animator.SetInteger("HitState", Random.Range(0, 2));
            break;
		}
	}
}
