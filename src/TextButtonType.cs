/// <summary>
/// The action of a title-screen text button.
/// </summary>
public enum TextButtonType
{
	Start, Options
}
