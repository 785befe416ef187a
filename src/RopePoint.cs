/*
 * Links rope points into a chain, each tied to the nearest point below it, or to the Player when
 * none is lower. One UpdatePosition call on a point moves it and then calls its target, so the
 * update runs down the rest of the chain.
 */
using UnityEngine;

public class RopePoint : MonoBehaviour 
{
	public Transform target
	{
		get{ return _target; }
	}

	private Transform _target;
	private RopePoint _targetRope;
	private Vector3 _targetPos;
	private Vector3 _startPos;
	private float _moveMod = 0.5f;
	private float _yOffset;
	private float _lastXDelta = 0f;
	private Vector3 _lastPos;
	void Awake ()
	{
		_startPos = transform.localPosition;

		RopePoint[] all = FindObjectsOfType<RopePoint>();
		
		// tangled logic to get the next lowest rope point that isn't this one.
		foreach (RopePoint rope in all)
		{
			// target is unset or target is closer
			bool isTarget = !_target && transform.position.y > rope.transform.position.y;
			// Takes a rope only if it is lower than this point and closer than the current pick.
			// Example: points at y 10, 6 and 2 give the point at 10 the one at 6.
			isTarget = isTarget || 
				(transform.position.y > rope.transform.position.y && 
					(!_target || transform.position.y - _target.position.y > transform.position.y - rope.transform.position.y));
			// is not self
			if (rope.transform != transform && isTarget)
			{
				// this is target
				_target = rope.transform;
			}
		}

		// target is still not set. force player be target
		if (!_target)
		{
			_target = FindObjectOfType<Player>().transform;
		}

		// This is null when the target is the Player, which ends the chain in UpdatePosition.
		_targetRope = _target.GetComponent<RopePoint>();
		_yOffset = Mathf.Abs(transform.position.y - _target.position.y);
		_lastPos = transform.position;
	}

	public void UpdatePosition() 
	{
		_targetPos = new Vector3(_target.localPosition.x, transform.localPosition.y, transform.localPosition.z);
		// _moveMod of 0.5 covers half the x gap per call, so x 0 toward target x 4 lands on 2.
		transform.localPosition = Vector3.Lerp(transform.localPosition, _targetPos, _moveMod);

		float yDelta = Mathf.Max(_target.localPosition.y - transform.localPosition.y - _yOffset, 0f);
		// The point stays at its start height until its target rises more than the stored gap
		// above it, or until the point is already above its start. In either case it is placed the
		// stored gap below the target.
		if (yDelta > 0f || transform.localPosition.y > _startPos.y)
		{
			_targetPos = transform.localPosition;
			_targetPos.y = _target.transform.localPosition.y - _yOffset;
			transform.localPosition = _targetPos;
		}
		else
		{
			Vector3 pos = transform.localPosition;
			pos.y = _startPos.y;
			transform.localPosition = pos;
		}

		float xDelta = Mathf.Abs(transform.position.x - _lastPos.x);
		// If this call's horizontal step differs from the last step by more than 1 unit, the whole
		// position is restored. Example: steps of 0.2 then 1.5 differ by 1.3.
		if (Mathf.Abs(_lastXDelta - xDelta) > 1f)
		{
			// doesnt match, we fucked up.
			transform.position = _lastPos;
		}
		else
		{
			_lastXDelta = xDelta;
		}

		if (_targetRope)
		{
			_targetRope.UpdatePosition();
		}
		_lastPos = transform.position;
	}
}
