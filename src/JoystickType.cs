/// <summary>
/// Names three joystick kinds: fixed, floating and dynamic.
/// </summary>
public enum JoystickType
{
    Fixed,
    Floating,
    Dynamic
}
