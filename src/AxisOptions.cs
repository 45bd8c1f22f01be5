/// <summary>
/// Names three axis choices: both axes, only horizontal, or only vertical.
/// </summary>
public enum AxisOptions
{
	Both,
	Horizontal,
	Vertical
}
