/// <summary>
/// The four directions a shot can take.
/// </summary>
public enum ShotDirection
{
	Left, Up, Right, Down
}
