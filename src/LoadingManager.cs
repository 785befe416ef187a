/*
 * Switches scenes either directly or through a "Loading" scene, keeping the target in a static
 * field between scenes.
 */
using UnityEngine;

public class LoadingManager : MonoBehaviour
{
	public static string levelToLoad = "RoomLevel";
	
	public LoadingManager ()
	{

	}
	
	public static void Load (string level, bool showLoadingScreen = true) {
		levelToLoad = level;

		if (showLoadingScreen) {
			Application.LoadLevel ("Loading");
		}
		else {
			LoadNext ();
		}
	}

	/// <summary>
	/// Any scene holding this component immediately loads the stored target level.
	/// </summary>
	public void Start() {
		LoadNext ();
	}

	private static void LoadNext() {
		Application.LoadLevel (levelToLoad);
	}
}
