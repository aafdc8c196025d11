/// <summary>
/// Named numbers that callers pass where an int is asked, so each is a plain int constant.
/// </summary>
public static class BM_CommDefine
{
	public const int ZERO = 0;
}

/// <summary>
/// Character walk settings of the boss stages.
/// </summary>
public static class CONST_CTOOL
{
	public const float CHAR_MOVE = 1.0f;		// speed factor of the entry and defeat walks
	public const float posY_Mid = -100.0f;		// shadow line of the boss on its defeat walk
}

/// <summary>
/// In-game guide indexes for BM_cGameController.BM_CheckTutoStart (sUserInfo.aiTuto).
/// </summary>
public static class _TUTO_DESCRIBE_ID
{
	public const int MAINGAME_COMBINE = 4;
	public const int MAINGAME_READYBONUS = 5;
	public const int MAINGAME_READYHP = 7;
	public const int MAINGAME_OVERLAP = 10;
	public const int MAINGAME_LASTMISSION = 11;
	public const int MAINGAME_BOSSDEFAULT = 12;
	public const int SKILLUI_PLAYPVP_USE = 16;
}

// Lobby tutorial indexes for BM_cSceneController.BM_CheckLobbyTuto.
public static class eTUTORIAL
{
	public const int eTUTO_SECTION_8_OKAY = 0;
}

/// <summary>
/// Types for BM_cCookie.BM_ShowtimeMoveCookie: 1 hides the cookie on arrival, 2 leaves it waiting.
/// </summary>
public static class eCOOKIE_SHOWTIME_STATE
{
	public const int MOVE_SHOWTIME = 1;
	public const int WAIT_SHOWTIME = 2;
}

// Background music indexes for BM_cAppController.BM_PlaySound.
public static class BM_eCMDSndList
{
	public const int STAGE1_1 = 0;		// world map
	public const int LOBBY = 4;
}
