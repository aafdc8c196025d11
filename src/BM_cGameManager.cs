/// <summary>
/// Names the character skills (BM_cGameController's skill coroutine) use for character effect
/// slots, tile marks and mission pictures.
/// </summary>
public static class BM_cGameManager
{
	/// <summary>
	/// Slots of m_agoCharEffect (Eff_Prepebs/Char/Eff_NNN_...), the same slots BM_eCharEffIndex
	/// names. A bullet is followed by its hit in the next slot.
	/// </summary>
	public enum eCEFFECTTYPE
	{
		CHAR_08_1 = 0,		// block breaker bullet
		CHAR_15 = 2,		// colour changer bullets: red, yellow, green, blue
		CHAR_10 = 6,
		CHAR_11 = 8,
		CHAR_12 = 10,
		CHAR_05_1 = 17,		// row sweep, left to right (16 the other way)
		CHAR_07_1 = 22,		// column sweep, upward (23 the other way)
		CHAR_00 = 38,		// Eff_038_Char_Jump
		CHAR_01 = 39,		// Eff_039_Char_Skill_focus_line
		CHAR_HELP = 44,
		CHAR_17 = 50,
		CHAR_11_1 = 54,
		CHAR_05_3 = 56,
		CHAR_11_2 = 58,
		CHAR_21 = 59,
		CHAR_20_1 = 62,		// Eff_062_C020_2_Beam_Bar
		CHAR_20 = 63,		// Eff_063_C020_2_Beam_Body
		CHAR_30 = 64,		// Eff_064_C024_1_Drop
		CHAR_13 = 65,		// Eff_065 to 067, C014_2_MoveUp
		CHAR_14 = 66,
		CHAR_06_1 = 68,
		CHAR_06_2 = 69,
		CHAR_18 = 70,		// Eff_070_C021_2_Port_Bullet
		CHAR_19 = 72,		// Eff_072_C017_2_FindDuck
		CHAR_29 = 72,
		CHAR_09 = 73,		// Eff_073_C022_2_TimeUp_Bullet
		CHAR_02 = 93,		// Eff_093_C000_1_Shot
		CHAR_04 = 96,		// Eff_096_C004_2_CowJumpBullet
		CHAR_22 = 99,		// Eff_099_026_2_Coco_IceBreak_Bullet
	}

	/// <summary>
	/// Tile layer values: i4B_123 11 to 16 are traps, 24 the volcano block; i6B_123 7 a scratch.
	/// </summary>
	public enum eINGAME_TILEMARK
	{
		SCRATCH = 7,
		TRAP = 11,
		FIRMWARE = 16,
		BLOCK = 24,
	}

	// m_asprBlocks slots of the five duck pictures (as BM_GetDuckImgObj picks them).
	public enum eINGAMEMISSIONOBJ
	{
		MISOBJ_DUCK_1 = 0,
		MISOBJ_DUCK_2 = 100,
		MISOBJ_DUCK_3 = 101,
		MISOBJ_DUCK_4 = 102,
		MISOBJ_DUCK_5 = 142,
	}
}
