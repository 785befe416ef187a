/*
 * Shows a banner naming the boosted weapon stat and plays its "Show" animation.
 */
using UnityEngine;

public class PickupText : MonoBehaviour {

	public GUIText text;

	private Animator _animator;

	// Use this for initialization
	public void Awake () {
		text = GetComponentInChildren<GUIText>();
		_animator = GetComponent<Animator>();
	}
	
	public void Show (WeaponStats stat) {
		switch (stat) {
		case WeaponStats.Range:
			text.text = "~ RANGE BOOST ~";
		break;
		case WeaponStats.ShotSpeed:
			text.text = "~ SPEED BOOST ~";
			break;
		case WeaponStats.Spread:
			text.text = "~ SPREAD BOOST ~";
			break;
		case WeaponStats.FireRate:
			text.text = "~ FIRE BOOST ~";
			break;
		case WeaponStats.Damage:
			text.text = "~ DAMAGE BOOST ~";
			break;
		// Any other stat keeps the previous text but still plays the animation.
		default:
			break;
		}
		_animator.SetTrigger("Show");
	}
}
