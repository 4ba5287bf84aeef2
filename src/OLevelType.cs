/// <summary>
/// Level kinds as the map data numbers them: 0 counts steps, 1 counts seconds, 2 is a lock level
/// opened with stars.
/// </summary>
public enum OLevelType
{
	StepLevel = 0,		//步数关
	TimeLevel = 1,		//时间关
	LockLevel = 2,		//限制关
}
