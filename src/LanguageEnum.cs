/// <summary>
/// Display languages. CN and TW pick the "cn" and "tw" data folders in CGameConfig.
/// </summary>
public enum LanguageEnum
{
	CH = 0,
	CN,
	TW,
}
