/// <summary>
/// Platform the game runs on, kept by CDataSrore.
/// </summary>
public enum RunPlatformEnum
{
	Editor = 0,
	IOS,
	Android,
}
