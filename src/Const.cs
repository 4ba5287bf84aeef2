/// <summary>
/// Shared constants of the windows.
/// </summary>
public class Const
{
	public const float iMenuTime = 0.5f;							//窗口元素移入时间
	public const string strStep = GameLanguage.Common.SETP;		//步
	public const string strSecond = GameLanguage.Common.SECOND;	//秒
}
