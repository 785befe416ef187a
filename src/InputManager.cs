/*
 * Polls keyboard, gamepad and on-screen controls each frame into public flags and two Stick
 * objects that other scripts read. Sources are merged by priority: keyboard first, then analog
 * axes, then virtual stick or buttons. A later source writes a stick only if no earlier one set
 * any direction that frame.
 */
using UnityEngine;

public class InputManager : MonoBehaviour {

	public bool menuMode;
	public bool confirm;
	public bool back;
	public bool pause;
	public bool zoomIn;
	public bool zoomOut;

	public Joystick leftVirtualStick;
	public ShootButtons rightButtons;
	public readonly Stick leftStick = new Stick();
	public readonly Stick rightStick = new Stick();
	
	void Update () {
		UpdateMenuButtons();
		UpdateZoom();

		UpdateKeyboard(leftStick);
		UpdateAnalog(leftStick, "1");
		UpdateAnalog(leftStick, "3");
		UpdateVirtualStick(leftStick, leftVirtualStick, true);
		
		UpdateKeyboard(rightStick);
		UpdateAnalog(rightStick, "2");
		UpdateButtons(rightStick);
	}

	private void UpdateMenuButtons() {
		if (ChartboostSDK.Chartboost.isAnyViewVisible()) {
			// While an ad view is showing, menu input is dropped so presses do not act behind it.
			confirm = back = pause = false;
			
		}
		else {
			confirm = Input.GetKeyDown(KeyCode.Return) || Input.GetButtonDown("Button0");
			back = Input.GetKeyDown(KeyCode.Backspace) || Input.GetButtonDown("Button1") || Input.GetButtonDown("Button6");
			// Escape counts as both back and pause in the same frame.
			back |= Input.GetKeyDown (KeyCode.Escape);
			pause = Input.GetKeyDown(KeyCode.Escape) || Input.GetButtonDown("Button7");
		}
	}

	private void UpdateZoom() {
		// Each zoom flag falls back in turn from key or button, to the trigger axis past ±0.5, to
		// the mouse wheel sign.
		zoomOut = Input.GetKeyDown(KeyCode.Minus) || Input.GetButtonDown("Button4");
		if (!zoomOut) {
			zoomOut = Input.GetAxis("Triggers") > 0.5f;
			if (!zoomOut) {
				zoomOut = Input.GetAxis ("Mousewheel") < 0;
			}
		}
		zoomIn = Input.GetKeyDown(KeyCode.Equals) || Input.GetButtonDown("Button5");
		if (!zoomIn) {
			zoomIn = Input.GetAxis("Triggers") < -0.5f;
			if (!zoomIn) {
				zoomIn = Input.GetAxis ("Mousewheel") > 0;
			}
		}
	}
	
	private void UpdateKeyboard(Stick stick) {
		if (stick == leftStick) {
			stick.left = Input.GetKey(KeyCode.A);
			stick.right = Input.GetKey(KeyCode.D);
			stick.up = Input.GetKey(KeyCode.W);
			stick.down = Input.GetKey(KeyCode.S);
			if (stick.left) {
				stick.hAxis = -1;
			}
			else if (stick.right) {
				stick.hAxis = 1;
			}
			else {
				stick.hAxis = 0;
			}
			
			if (stick.up) {
				stick.vAxis = 1;
			}
			else if (stick.down) {
				stick.vAxis = -1;
			}
			else {
				stick.vAxis = 0;
			}
		}
		else if (stick == rightStick) {
			stick.left = Input.GetKey(KeyCode.LeftArrow);
			stick.right = Input.GetKey(KeyCode.RightArrow);
			stick.up = Input.GetKey(KeyCode.UpArrow);
			stick.down = Input.GetKey(KeyCode.DownArrow);
		}
	}
	
	private void UpdateAnalog(Stick stick, string axisName) {
		if (!stick.left && !stick.right && !stick.up && !stick.down) {
			stick.hAxis = Input.GetAxis("Horizontal" + axisName);
			stick.vAxis = Input.GetAxis("Vertical" + axisName);
			
			stick.right = stick.hAxis > 0;
			stick.left = stick.hAxis < 0;
			// Up follows a negative vertical axis; e.g. Vertical1 at -0.3 sets up and leaves down
			// false.
			stick.up = stick.vAxis < 0;
			stick.down = stick.vAxis > 0;
		}
	}
	
	private void UpdateButtons(Stick stick) {
		// Skipped in menu mode; GetButtonDown makes each face-button direction last only for the
		// frame it is pressed.
		if (!menuMode && !stick.left && !stick.right && !stick.up && !stick.down) {
			stick.down = Input.GetButtonDown("Button0") || (rightButtons != null && rightButtons.down);
			stick.right = Input.GetButtonDown("Button1") || (rightButtons != null && rightButtons.right);
			stick.left = Input.GetButtonDown("Button2") || (rightButtons != null && rightButtons.left);
			stick.up = Input.GetButtonDown("Button3") || (rightButtons != null && rightButtons.up);
		}
	}
	
	private void UpdateVirtualStick(Stick stick, Joystick virtualStick, bool bothDirections) {
		if (virtualStick && !stick.left && !stick.right && !stick.up && !stick.down) {
			if (bothDirections) {
				stick.hAxis = Mathf.Clamp(virtualStick.position.x, -1, 1);
				stick.vAxis = Mathf.Clamp(virtualStick.position.y, -1, 1);
				stick.right = stick.hAxis > 0;
				stick.left = stick.hAxis < 0;
				stick.up = stick.vAxis < 0;
				stick.down = stick.vAxis > 0;
			}
			else if (Mathf.Abs(virtualStick.position.x) > Mathf.Abs(virtualStick.position.y)) {
				stick.right = virtualStick.position.x > 0;
				stick.left = virtualStick.position.x < 0;
			}
			else if (Mathf.Abs(virtualStick.position.x) < Mathf.Abs(virtualStick.position.y)) {
				stick.up = virtualStick.position.y > 0;
				stick.down = virtualStick.position.y < 0;
			}
		}
	}

	/// <summary>
	/// Holds four direction flags plus horizontal and vertical axes in the range -1 to 1.
	/// </summary>
	public class Stick {
		public bool left;
		public bool right;
		public bool up;
		public bool down;
		public float hAxis;
		public float vAxis;
	}
}
