/// <summary>
/// Names for the five weapon stats a Weapon keeps levels of.
/// </summary>
public enum WeaponStats
{
	Range, ShotSpeed, Spread, FireRate, Damage
}
