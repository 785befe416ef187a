/// <summary>
/// The side a projectile belongs to; enemy shots use Enemy.
/// </summary>
public enum Team
{
	Player, Enemy
}
