/// <summary>
/// Side of the screen a SceneBase object slides in from and out to.
/// </summary>
public enum Orientation
{
	Up = 0,
	Down,
	Left,
	Right,
}
