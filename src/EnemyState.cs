/// <summary>
/// The states an enemy moves through; the descent counts Dead as killed.
/// </summary>
public enum EnemyState
{
	Idle, Hit, Dead, Retreat, Cooldown, Attack
}
