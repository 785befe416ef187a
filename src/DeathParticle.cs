/*
 * Floats the object upward. Its speed grows by 0.05 each frame from 1 and stops at 3 units a
 * second after about 40 frames.
 */
using UnityEngine;

public class DeathParticle : MonoBehaviour {
    private Vector3 _liftoffPosition;
    private bool _isParticle;
    private float _speedLiftoff = 1.0f;
    private float _speedLiftoffMax = 3.0f;

	void Update () {
        if (_speedLiftoff < _speedLiftoffMax) {
            _speedLiftoff += 0.05f;
        }

        // The target is reset to 5 units above each frame, so the object never arrives and keeps
        // rising.
        _liftoffPosition = new Vector3(transform.position.x, transform.position.y + 5, transform.position.z);
        transform.position = Vector3.MoveTowards(transform.position, _liftoffPosition, _speedLiftoff * Time.deltaTime);
    }

}
