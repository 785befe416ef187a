/*
 * Builds the end-of-run screen. UpdateScreen reads the stored high scores and shows the distance,
 * message, bone rank and material. It then unlocks the matching achievement and saves the list if
 * the run qualifies. Start runs it once, then shows a cached Chartboost interstitial or caches
 * one. The ad callbacks hide the buttons while an ad is shown. Update returns to the title on back
 * input and reruns UpdateScreen whenever overrideScore changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using ChartboostSDK;

public class DeathManager : MonoBehaviour
{
	public TextMesh score;
	public TextMesh message;
	public TextMesh rank;
	public Renderer bone;
	public ParticleSystem sparkles;
	public float overrideScore;
	
	public GameObject newHighScore;
	public string[] messages;

	public Material[] boneMaterials;

	private InputManager _input;

	private float _lastOverride;

	private TouchButtonShare _shareButton;

	private TouchButtonScene[] _buttons;

	private void Start()
	{
		// The buttons are looked up here because SetButtonsActive uses them when the ad callbacks
		// fire.
		_input = FindObjectOfType<InputManager>();
		_shareButton = FindObjectOfType<TouchButtonShare>();
		_buttons = FindObjectsOfType<TouchButtonScene>();
		UpdateScreen();
		if(Chartboost.hasInterstitial(CBLocation.Default))
		{
			Chartboost.showInterstitial(CBLocation.Default);
		}
		else
		{
			Chartboost.cacheInterstitial(CBLocation.Default);
		}
	}

	public void Update()
	{
		if(_input.back)
		{
			LoadingManager.Load("Title", false);
		}
	
		// Comparing with the last seen value redraws the screen only when the override changes,
		// not every frame.
		if(_lastOverride != overrideScore)
		{
			UpdateScreen();
			_lastOverride = overrideScore;
		}
	}

	private void OnEnable()
	{
		// Handlers are added on enable and removed on disable, so a disabled or destroyed screen
		// stops receiving ad events.
		Chartboost.didDismissInterstitial += didDismissInterstitial;
		Chartboost.didCloseInterstitial += didCloseInterstitial;
		Chartboost.shouldDisplayInterstitial += shouldDisplayInterstitial;
		Chartboost.didDisplayInterstitial += didDisplayInterstitial;
	}
	
	private void OnDisable()
	{
		Chartboost.didDismissInterstitial -= didDismissInterstitial;
		Chartboost.didCloseInterstitial -= didCloseInterstitial;
		Chartboost.shouldDisplayInterstitial -= shouldDisplayInterstitial;
		Chartboost.didDisplayInterstitial -= didDisplayInterstitial;
	}
	
	public void UpdateScreen()
	{
		List<float> scores = new List<float>();
		
		string[] scoreStrings = PlayerPrefs.GetString("highscores").Split(',');
		float lowScore = 0;
		// An unset key gives an empty string, which splits into one empty element, so that case is
		// skipped before parsing.
		if(scoreStrings.Length > 0 && !string.IsNullOrEmpty(scoreStrings[0]))
		{
			float[] scorefloats = System.Array.ConvertAll<string, float>(scoreStrings, s => float.Parse(s, CultureInfo.InvariantCulture));
			scores.AddRange(scorefloats);
			
			// The list is saved in descending order, so the last entry is the lowest. With fewer
			// than five stored, lowScore stays 0 and any run qualifies.
			if(scores.Count >= 5)
			{
				lowScore = scores[scores.Count - 1];
			}
		}
		
		float feetTraveled = Player.feetTraveled;
		
		if(overrideScore != 0)
		{
			feetTraveled = overrideScore;
		}
		
		// The same index selects from messages, bones and boneMaterials, so messages and
		// boneMaterials need an entry for every bone rank.
		int boneInt = Constants.BoneFromScore(feetTraveled);
		
		score.text = feetTraveled.ToString("0.0") + " FT!";
		message.text = messages[(boneInt)];
		rank.text = "You earned the " + Constants.bones[boneInt] + " bone!";
		
		bone.material = boneMaterials[boneInt];
		
		// Runs on every UpdateScreen call, including the ones caused by override changes.
		switch(boneInt)
		{
			case(0):
				AchievementService.instance.UnlockAchievement("ACHIEVEMENT_ID_BRONZE_BONE");
				break;
			case(1):
				AchievementService.instance.UnlockAchievement("ACHIEVEMENT_ID_SILVER_BONE");
				break;
			case(2):
				AchievementService.instance.UnlockAchievement("ACHIEVEMENT_ID_GOLD_BONE");
				break;
			case(3):
				AchievementService.instance.UnlockAchievement("ACHIEVEMENT_ID_PLATINUM_BONE");
				break;
			case(4):
				AchievementService.instance.UnlockAchievement("ACHIEVEMENT_ID_SAPPHIRE_BONE");
				break;
			case(5):
				AchievementService.instance.UnlockAchievement("ACHIEVEMENT_ID_DIAMOND_BONE");
				break;
			case(6):
				AchievementService.instance.UnlockAchievement("ACHIEVEMENT_ID_OPAL_BONE");
				break;
			case(7):
				AchievementService.instance.UnlockAchievement("ACHIEVEMENT_ID_RAINBOW_BONE");
				break;
			default:
				break;
		}
		

		// A run equal to the fifth score does not qualify. Example: with 500,400,300,200,100
		// stored, a run of 250 saves 500,400,300,250,200.
		bool isHighScore = (feetTraveled > lowScore || lowScore == 0);
		newHighScore.SetActive(isHighScore);
		
		if(isHighScore)
		{
			scores.Add(feetTraveled);
			scores.Sort();
			scores.Reverse();
			
			string newScore = string.Empty;
			
			for(int i = 0; i < Mathf.Min(5, scores.Count); i++)
			{
				if(i > 0)
				{
					newScore += ",";
				}
				// Invariant culture keeps the decimal point the same as in the parse above,
				// whatever the device locale.
				newScore += scores[i].ToString(CultureInfo.InvariantCulture);
			}
			
			Debug.Log(newScore);
			
			PlayerPrefs.SetString("highscores", newScore);
		}
	}
	
	/// <summary>
	/// Both dismiss and close restore the buttons and cache the next interstitial, so Start can
	/// find one ready later.
	/// </summary>
	private void didDismissInterstitial(CBLocation location)
	{
		Debug.Log("didDismissInterstitial: "+location);
		SetButtonsActive(true);
		Chartboost.cacheInterstitial(CBLocation.Default);
	}
	
	private void didCloseInterstitial(CBLocation location)
	{
		Debug.Log("didCloseInterstitial: "+location);
		SetButtonsActive(true);
		Chartboost.cacheInterstitial(CBLocation.Default);
	}
	
	/// <summary>
	/// Always lets the ad show.
	/// </summary>
	private bool shouldDisplayInterstitial(CBLocation location)
	{
		Debug.Log("shouldDisplayInterstitial: "+location);
		return true;
	}
	
	private void didDisplayInterstitial(CBLocation location)
	{
		Debug.Log("didDisplayInterstitial: "+location);
		// Hides the buttons while the ad is on screen.
		SetButtonsActive(false);
	}
	
	private void SetButtonsActive(bool active)
	{
		foreach(TouchButtonScene button in _buttons)
		{
			button.gameObject.SetActive(active);
		}
		_shareButton.gameObject.SetActive(active);
	}
	
    public IEnumerator ShareScreenShot()
	{
        // Waiting for the end of the frame lets ReadPixels copy the finished frame rather than a
        // partly drawn one.
        yield return new WaitForEndOfFrame();
        Texture2D screenTexture = new Texture2D(Screen.width,Screen.height,TextureFormat.RGB24,true);
        screenTexture.ReadPixels(new Rect(0,0,Screen.width,Screen.height),0,0);
        screenTexture.Apply();
        byte[] dataToSave = screenTexture.EncodeToPNG();
        Destroy(screenTexture);
        // The file gets a timestamped name under the app's persistent data path.
        string destination = System.IO.Path.Combine (Application.persistentDataPath, System.DateTime.Now.ToString("yyyy-MM-dd-HHmmssScreenShot") + ".png");
        System.IO.File.WriteAllBytes(destination,dataToSave);
		
		// Outside the editor, builds an Android send intent that carries the file URI and the
		// share text, then opens the system chooser with it.
		if(!Application.isEditor)
		{
			
	        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
	        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
	        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
	        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
	        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse","file://" + destination);
	        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
	        intentObject.Call<AndroidJavaObject>("setType", "image/jpeg");
	        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"),"Look at my high score in Sparkle Corgi Goes Cave Diving!");
	        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
	        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
	        AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share");
	        currentActivity.Call("startActivity", jChooser);
		}
    }
}
