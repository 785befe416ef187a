/*
 * Draws five stat bars that grow up from the bottom of the screen, each filled in proportion to
 * one weapon upgrade level. Update turns each level into a ratio. OnGUI then draws that fraction
 * of each texture inside the area given by its background GUITexture's pixel inset.
 */
using UnityEngine;

public class UIStatsBar : MonoBehaviour 
{
	public Texture bullets;
	public Texture damage;
	public Texture range;
	public Texture speed;
	public Texture spread;	

	public GUITexture bulletsBack;
	public GUITexture damageBack;
	public GUITexture rangeBack;
	public GUITexture speedBack;
	public GUITexture spreadBack;
	
	private float _bulletRatio;
	private float _damageRatio;
	private float _rangeRatio;
	private float _speedRatio;
	private float _spreadRatio;
	
	void Update () 
	{
		// Level 1 maps to 0, level 3 to 0.5 and level 5 to 1.
		_bulletRatio = (Player.instance.weapon.shotDelayLevel - 1) / 4f;
		_damageRatio = (Player.instance.weapon.damageLevel - 1) / 4f;
		_rangeRatio = (Player.instance.weapon.rangeLevel - 1) / 4f;
		_speedRatio = (Player.instance.weapon.shotSpeedLevel - 1) / 4f;
		_spreadRatio = (Player.instance.weapon.spreadLevel - 1) / 4f;
	}
	
	void OnGUI ()
	{
		// The x position is Screen.width plus the background's inset xMin, measured from the right
		// edge. GUI y runs downward, so subtracting the filled height from Screen.height anchors
		// the bar at the bottom. The texture coordinates take only the lower ratio of the image,
		// so it is cropped rather than squeezed. Example: a 100 pixel background at ratio 0.5
		// gives a 50 pixel bar.
		GUI.DrawTextureWithTexCoords(new Rect(Screen.width + bulletsBack.pixelInset.xMin, Screen.height - bulletsBack.pixelInset.height * _bulletRatio,
			bulletsBack.pixelInset.width, bulletsBack.pixelInset.height * _bulletRatio), 
			bullets, new Rect (0, 0, 1, _bulletRatio));
		GUI.DrawTextureWithTexCoords(new Rect(Screen.width + damageBack.pixelInset.xMin, Screen.height - damageBack.pixelInset.height * _damageRatio,
			damageBack.pixelInset.width, damageBack.pixelInset.height * _damageRatio), 
			damage, new Rect (0, 0, 1, _damageRatio));
		GUI.DrawTextureWithTexCoords(new Rect(Screen.width + rangeBack.pixelInset.xMin, Screen.height - rangeBack.pixelInset.height * _rangeRatio,
			rangeBack.pixelInset.width, rangeBack.pixelInset.height * _rangeRatio), 
			range, new Rect (0, 0, 1, _rangeRatio));
		GUI.DrawTextureWithTexCoords(new Rect(Screen.width + speedBack.pixelInset.xMin, Screen.height - speedBack.pixelInset.height * _speedRatio,
			speedBack.pixelInset.width, speedBack.pixelInset.height * _speedRatio), 
			speed, new Rect (0, 0, 1, _speedRatio));
		GUI.DrawTextureWithTexCoords(new Rect(Screen.width + spreadBack.pixelInset.xMin, Screen.height - spreadBack.pixelInset.height * _spreadRatio,
			spreadBack.pixelInset.width, spreadBack.pixelInset.height * _spreadRatio), 
			spread, new Rect (0, 0, 1, _spreadRatio));
	}
}
