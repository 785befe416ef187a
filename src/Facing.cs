/// <summary>
/// The way a character faces, left or right.
/// </summary>
public enum Facing
{
	Left, Right
}
