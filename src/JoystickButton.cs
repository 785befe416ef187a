/// <summary>
/// A Joystick used as a button; MultitouchButton switches it off after half a second.
/// </summary>
public class JoystickButton : Joystick
{
}
