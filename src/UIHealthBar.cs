/*
 * Draws the player's health as a row of bone icons and redraws them only when health or max health
 * changes.
 */
using UnityEngine;

public class UIHealthBar : MonoBehaviour 
{
	public Player player;
	public GUITexture[] bones;
	public Texture full;
	public Texture half;
	public Texture empty;
	
	private float _lastHealth;
	private float _lastMaxHealth;
	void Start () 
	{
		player = FindObjectOfType<Player>();
		
		UpdateBones();
		
		_lastHealth = player.health;
		_lastMaxHealth = player.maxHealth;
	}
	
	void Update () 
	{
		if (player.health != _lastHealth || player.maxHealth != _lastMaxHealth)
		{
			UpdateBones();
			_lastHealth = player.health;
			_lastMaxHealth = player.maxHealth;
		}
	}
	
	public void UpdateBones()
	{
		for (int i = 0; i < bones.Length; i++)
		{
			// Each bone stands for one health point. With max health 2.5, three bones show, and
			// health 1.3 draws them full, half and empty.
			if (i + 1 <= Mathf.Ceil(player.maxHealth))
			{
				bones[i].enabled = true;
				
				if (player.health > i + 0.5f)
				{
					bones[i].texture = full;	
				}
				else if (player.health > i)
				{
					bones[i].texture = half;
				}
				else
				{
					bones[i].texture = empty;
				}
			}
			else
			{
				bones[i].enabled = false;	
			}
		}
	}
}
