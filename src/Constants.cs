/*
 * Holds shared tuning values and lookups that map weapon stats to colours and per-level values,
 * and scores to bone ranks.
 */
using UnityEngine;

public static class Constants
{
	public static int minStat = 1;
	public static int maxStat = 5;
	/// <summary>
	/// Bone ranks in score order; BoneFromScore returns an index into this array.
	/// </summary>
	public static string[] bones = new string[] {"bronze", "silver", "gold", "platinum", "sapphire", "diamond", "opal", "rainbow"};
	
	public static float maxXVelocity = 2;
	public static float maxYVelocity= 1.5f;
	
	public static Color GetColorFromStat(WeaponStats s)
	{
		switch(s)
		{
			case(WeaponStats.Damage):
				return Color.red;
			case(WeaponStats.FireRate):
				return Color.gray;
			case(WeaponStats.Range):
				return Color.yellow;
			case(WeaponStats.ShotSpeed):
				return Color.blue;
		}
		// Any stat without a case, such as Spread, falls through to green.
		return Color.green;
	}

	public static int BoneFromScore(float scoreFloat)
	{
		// Gives one rank per 100 points, capped at the last entry: 250 gives 2, and 1234 gives 12,
		// which is capped to 7.
		return Mathf.Min(((int)(scoreFloat / 100)), bones.Length - 1);
	}
	
	public static float GetStatFromLevel(WeaponStats stat, int level)
	{
		switch(stat)
		{
		case(WeaponStats.Range):
			switch(level)
			{
			case(1):
			// Level 1 and any level outside 2..5 share the lowest value in each table.
			default:
				return 5;
			case(2):
				return 6;
			case(3):
				return 7;
			case(4):
				return 8;
			case(5):
				return 9;
			}
		case(WeaponStats.ShotSpeed):
			switch(level)
			{
			case(1):
			default:
				return 0.5f;
			case(2):
				return 0.6f;
			case(3):
				return 0.7f;
			case(4):
				return 0.8f;
			case(5):
				return 0.9f;
			}
		case(WeaponStats.Spread):
			switch(level)
			{
			case(1):
			default:
				return 25f;
			case(2):
				return 30f;
			case(3):
				return 35f;
			case(4):
				return 40f;
			case(5):
				return 45f;
			}
		case(WeaponStats.FireRate):
			switch(level)
			{
			case(1):
			default:
				// Unlike the other tables, fire rate values fall as the level rises.
				return 0.5f;
			case(2):
				return 0.4f;
			case(3):
				return 0.3f;
			case(4):
				return 0.2f;
			case(5):
				return 0.1f;
			}
		case(WeaponStats.Damage):
			switch(level)
			{
			case(1):
			default:
				return 1;
			case(2):
				return 1.5f;
			case(3):
				return 2f;
			case(4):
				return 2.5f;
			case(5):
				return 3f;
			}
		}
		// Reached only for stats that have no table.
		return 0;
	}
}
