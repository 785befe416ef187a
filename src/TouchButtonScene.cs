using UnityEngine;

/// <summary>
/// Loads the chosen scene on tap, through the loading screen if loadingScreen is set.
/// </summary>
public class TouchButtonScene : TouchButton 
{
	public string scene = "RoomLevel";
	public bool loadingScreen = true;
	
	public override void OnMouseDown()
	{

        LoadingManager.Load(scene, loadingScreen);
	}
}
