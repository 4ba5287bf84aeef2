/// <summary>
/// Background of a board cell. A clear turns Blue1 into Blue and Blue into Yello; Trans swaps
/// between its two faces. Yello is the finished state.
/// </summary>
public enum OBackType
{
	None = 0,
	OBackBlue,		//蓝色
	OBackBlue1,		//深蓝，消两次
	OBackYello,		//黄色
	OBackTrans,		//交替
}
