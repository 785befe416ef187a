/*
 * Runs the title screen. Start activates Google Play Games and tries a sign-in unless a refusal is
 * stored, then keeps isLoggedIn and the sign-out button in step with the result. Update moves the
 * menu selection with either stick and wraps at the ends. Holding a stick moves one step, waits
 * half a second, then moves once per frame. Confirm runs the selected button, and back quits.
 */
using System;
using UnityEngine;
using ChartboostSDK;
using GooglePlayGames; 
using GooglePlayGames.BasicApi; 
using GooglePlayGames.Native;

using UnityEngine.SocialPlatforms; 

public class TitleScreenManager : MonoBehaviour
{
	public TextButton[] buttons;

	public void Start()
	{
		// Matches the starting index of 0.
		buttons[0].selected = true;

		_input = FindObjectOfType<InputManager>();

		// Select and activate platform service.    
		PlayGamesClientConfiguration config = new 
			PlayGamesClientConfiguration.Builder().Build(); 

        PlayGamesPlatform.InitializeInstance(config); 
        PlayGamesPlatform.Activate();

		// A failed sign-in, a sign-out or a native logout sets this value. It then stops the
		// automatic sign-in on later launches.
		var declinedSignIn = PlayerPrefs.GetString("DeclinedSignIn") == "1";

		Debug.Log ("Declined SignIn: " + declinedSignIn);

		if (PlayGamesPlatform.Instance.IsAuthenticated())
		{

			AchievementService.instance.isLoggedIn = true;
		}
		else
		{
			// The button stays hidden until authentication succeeds. The callback below reuses
			// this reference.
			SignOutButton signOutButton = FindObjectOfType<SignOutButton>();
			signOutButton.gameObject.SetActive(false);

			if (!declinedSignIn)
			{
				// The callback runs later. On failure it stores the refusal, so later launches
				// skip this attempt.
				PlayGamesPlatform.Instance.Authenticate((success) => {
					Debug.Log("GPG Authenticate: " + success);

					AchievementService.instance.isLoggedIn = success;

					if (success)
					{
						signOutButton.gameObject.SetActive(true);
					}
					else
					{
						PlayerPrefs.SetString("DeclinedSignIn", "1");
						PlayerPrefs.Save();
					}
				});
			}
		}

		// Acts only when the service still counts as logged in but the platform no longer reports
		// authentication. It then clears the login and hides the sign-out button.
		GooglePlayGames.Native.NativeClient.LoggedOut += delegate(object sender, EventArgs e) { 
			Debug.Log("GPG client native logout.");
			if (AchievementService.instance.isLoggedIn && !PlayGamesPlatform.Instance.IsAuthenticated())
			{
				Debug.Log("User not authenticated.");

				AchievementService.instance.isLoggedIn = false;
				PlayerPrefs.SetString("DeclinedSignIn", "1");
				PlayerPrefs.Save();

				SignOutButton signOutButton = FindObjectOfType<SignOutButton>();
				signOutButton.gameObject.SetActive(false);
			}
		};

		Chartboost.cacheInterstitial(CBLocation.Default);
	}

	public void Update()
	{
		if (_input.back)
		{
			Application.Quit();
		}

		if (_input.leftStick.down || _input.rightStick.down)
		{
			// The first frame of a press moves at once and arms a 0.5 second delay. After the
			// delay runs out, _holdTimer stays at 0, so the selection moves every frame while the
			// stick is held.
			if (_firstPressTimer <= 0f && _holdTimer <= 0f)
			{
				Down();
			}
			else
			{
				if (_firstPressTimer > 0f)
				{
					_firstPressTimer -= Time.deltaTime;
				}
				else
				{
					_holdTimer -= Time.deltaTime;
				}
			}
		}
		else if (_input.leftStick.up || _input.rightStick.up)
		{	
			if (_firstPressTimer <= 0f && _holdTimer <= 0f)
			{
				Up();
			}
			else
			{
				if (_firstPressTimer > 0f)
				{
					_firstPressTimer -= Time.deltaTime;
				}
				else
				{
					_holdTimer -= Time.deltaTime;
				}
			}
		}
		else
		{
			// Letting go resets the timers, so the next press moves at once.
			_firstPress = false;
			_firstPressTimer = 0f;
			_holdTimer = 0f;
		}

		if (_input.confirm)
		{
			buttons[index].Execute();
		}
	}

	private int index = 0;

	private float _firstPressTimer = 0f;
	private float _firstPressTime = 0.5f;

	private float _holdTimer = 0f;

	private bool _firstPress = false;

	private InputManager _input;

	private void Up()
	{
		buttons[index].selected = false;
		// C# remainder keeps the sign, so with 3 buttons index 0 gives -1, and the wrap below
		// turns that into 2.
		index = (index - 1) % buttons.Length; 
		if (index < 0)
		{
			index += buttons.Length; // wrap around
		}
		buttons[index].selected = true;

		if (!_firstPress)
		{
			_firstPress = true;
			_firstPressTimer = _firstPressTime;
		}
	}

	private void Down()
	{
		buttons[index].selected = false;
		// With 3 buttons, index 2 wraps to 0.
		index = (index + 1) % buttons.Length;
		buttons[index].selected = true;

		if (!_firstPress)
		{
			_firstPress = true;
			_firstPressTimer = _firstPressTime;
		}
	}
}
