/// <summary>
/// Projectile kinds; ProjectileManager keeps one prefab per kind and groups its projectiles by
/// kind.
/// </summary>
public enum ProjectileType
{
	SlimeBallGreen, SlimeBallOrange, SlimeBallBlue, SlimeBallPurple, Rainbow, Bullet
}
