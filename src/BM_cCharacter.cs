/*
 * Keeps the player's character bag and three deck slots in the shared user info of
 * BM_cAppController, and builds a ranked list of recommended bag entries for a stage.
 * BM_SetRecommCharacter reads the stage's map tiles and cookie-spawn digits. It then walks
 * character kinds in a fixed priority order through BM_GetRecommBagIdx and
 * BM_CheckRecommCompareCookie, which append to m_lRecommCharBagIdx. BM_AutoRecomSetting copies the
 * front of that list into the open slots. Opening and buying slots, adding characters, removing a
 * deck entry and laying out the lobby shelf also live here, and several of them refresh
 * scene-specific UI chosen by scene name.
 */
using UnityEngine;
using System.Collections.Generic;

public class BM_cCharacter : MonoSingleton<BM_cCharacter> {

	public List<EventDelegate> lAutoSetChar = new List<EventDelegate>();
	public string strDeckData = "0";
	public string strCharData = string.Empty;

	public int iSellCharIndex = -1; //판매 준비 중인 캐릭터. 내 가방 인덱스
	public int iMountIndex = -1; //장착 준비 중인 캐릭터 - 캐릭터 가방인덱스
	public int iDemountIndex = -1; //장착 준비 중인 덱 - 덱인덱스
	public int iRevoBagNum = -1; //진화 시도한 캐릭터의 가방 인덱스.

	public BM_cAnimCharacter[] goCharShelfObject = new BM_cAnimCharacter[3];//로비 캐릭터 선반 위에 놓일 캐릭터 오브젝트

	#region Recommend Character
	/// <summary>
	/// Width and height of the tile grid used for recommendations; BM_SetRecommCharacter resets and
	/// scans every one of the 50 x 50 cells.
	/// </summary>
	public const int MAXSIZE_W = 50;
	public const int MAXSIZE_H = 50;

	/// <summary>
	/// Scratch copy of the stage map, reset and reloaded on each BM_SetRecommCharacter call.
	/// </summary>
	private _sTileInfo[,] m_sRecommTileInfo;

	/// <summary>
	/// Recommended bag indices in priority order; an index appears at most once because
	/// BM_CheckRecommCompareCookie refuses repeats.
	/// </summary>
	public List<int> m_lRecommCharBagIdx;
	/// <summary>
	/// One entry per cookie kind, holding the decimal digit taken from the stage's cookie-spawn
	/// value; a nonzero entry means that kind spawns.
	/// </summary>
	public int[] m_aiRecommCookies;
	/// <summary>
	/// Marks which cookie kinds already have a recommended character whose skill uses them.
	/// </summary>
	public bool[] m_abRecommCookiesSet;
	/// <summary>
	/// Map-feature flags set by the tile scan; the meaning of each index differs between the PvP
	/// and stage branches of BM_SetRecommCharacter.
	/// </summary>
	public bool[] m_abRecommCheckFlag;
	public float fAccumProb;

	private void Awake()
	{
		// Keeps this singleton alive across scene loads, so the recommendation arrays below are
		// allocated once.
		DontDestroyOnLoad(this);

		BM_Init_RecommCharacter();
	}

	//	추천 캐릭터 배열 초기화
	private void BM_Init_RecommCharacter()
	{
		m_sRecommTileInfo = new _sTileInfo[MAXSIZE_W, MAXSIZE_H];

		m_lRecommCharBagIdx = new List<int>();
		m_aiRecommCookies = new int[8];
		m_abRecommCookiesSet = new bool[8];
		m_abRecommCheckFlag = new bool[32];
	}

	//	해당 캐릭터 중 가장 높은 등급의 가방 인덱스 찾기
	public int BM_GetRecommBagIdx(int iCharIdx)
	{
		// A bag entry's charIndex packs kind and rank as kind*5 + (rank-1). For a given kind this
		// returns the bag position with the largest charIndex, which is the highest rank, or -1 if
		// the player owns none. Example: owning 32 and 34 for kind 6 returns the position of 34.
		BM_sUserInfo sUserInfo;
		int iCompareValue = 0;
		int iReturnVal = -1;

		sUserInfo = MonoSingleton<BM_cAppController>.Instance.sUserInfo;

		//	Find a highest rank character BagIdx
		for(int iNum = 0; iNum < sUserInfo.lCharBag.Count; iNum ++)
		{
			// Integer division groups the five ranks of one kind: charIndex 30 to 34 all belong to
			// kind 6.
			if (sUserInfo.lCharBag[iNum].charIndex / 5 == iCharIdx)
			{
				// The zero test lets the first match be taken even when its charIndex is 0; after
				// that, later matches replace it only with a strictly larger charIndex.
				if (iCompareValue == 0 || iCompareValue < sUserInfo.lCharBag[iNum].charIndex)
				{
					iCompareValue = sUserInfo.lCharBag[iNum].charIndex;
					iReturnVal = iNum;
				}
			}
		}

		return iReturnVal;
	}

	//	캐릭터 추천을 위해서 해당 쿠키와 스킬을 비교
	//	iType: 0-AddList Recommendation, 1-Only Skill
	private bool BM_CheckRecommCompareCookie(int iCheckBagIdx, int iType)
	{
		// Appends iCheckBagIdx to the recommendation list and returns true when the character's
		// first or second skill condition names a cookie kind that spawns on this stage. Kinds are
		// counted 1-based, so slot 0 matches condition 1. With iType 0 only a kind not yet claimed
		// counts, so each cookie kind gets one recommended character; with iType 1 any spawning
		// kind counts. A character with both conditions at -1 is always added. An index already in
		// the list is refused before anything else.
		BM_sUserInfo sUserInfo;
		BM_sCharacterStatus sStatus;
		bool bAddList = false;

		if (m_lRecommCharBagIdx.Contains(iCheckBagIdx) == true)
			return false;

		sUserInfo = MonoSingleton<BM_cAppController>.Instance.sUserInfo;

		// Skill conditions are looked up by the full charIndex, so each rank has its own status
		// entry.
		sStatus = MonoSingleton<BM_cAppController>.Instance.sCharacterStatus[sUserInfo.lCharBag[iCheckBagIdx].charIndex];

		for(int iNum = 0; iNum < m_aiRecommCookies.Length; iNum ++)
		{
			if (m_aiRecommCookies[iNum] > 0)
			{
				if (iNum+1 == sStatus.iFirstSkillCondition ||
				    iNum+1 == sStatus.iSecondSkillCondition)
				{
					if (iType == 0)
					{
						if (m_abRecommCookiesSet[iNum] == false)
						{
							m_abRecommCookiesSet[iNum] = true;
							bAddList = true;
						}
					}
					else if (iType == 1)
					{
						m_abRecommCookiesSet[iNum] = true;
						bAddList = true;
					}
				}
			}
		}

		// Only reached for characters whose skills need no cookie; they are added whatever iType
		// is.
		if (bAddList == false && sStatus.iFirstSkillCondition == -1 && sStatus.iSecondSkillCondition == -1)
		{
			bAddList = true;
		}

		if (bAddList == true)
		{
			m_lRecommCharBagIdx.Add(iCheckBagIdx);
		}

		return bAddList;
	}

	/// <summary>
	/// Rebuilds m_lRecommCharBagIdx for one stage in two passes. Pass 0 scans the map once to set
	/// the feature flags and recommends with iType 0, so each spawning cookie kind is claimed by
	/// the first matching character. Pass 1 repeats the same order with iType 1, adding the
	/// remaining characters whose skills use any spawning cookie. The call order is the priority
	/// order of the list, which BM_AutoRecomSetting reads from the front. iStageNum indexes the
	/// manager array, while the map is loaded with the manager's own iStageNum minus one.
	/// </summary>
	public void BM_SetRecommCharacter(int iStageNum, bool bPvp)
	{
		_sTileInfo sTileInfo;
		_sGameManager sGameController;
		int iCurCount;
		int iBagIdx = -1;
		int iCompareVal = 0;

		if (bPvp)
		{
			sGameController = MonoSingleton<BM_cAppController>.Instance.m_asPVPManager[iStageNum];
		}
		else
		{
			sGameController = MonoSingleton<BM_cAppController>.Instance.m_asGameManager[iStageNum];
		}

		//	초기화
		for (int iW = 0; iW < MAXSIZE_W; iW ++)
		{
			for (int iH = 0; iH < MAXSIZE_H; iH ++)
			{
				MonoSingleton<BM_cAppController>.Instance.BM_Init_TileData(ref m_sRecommTileInfo[iW, iH]);
			}
		}
		MonoSingleton<BM_cAppController>.Instance.BM_LoadMapData(ref m_sRecommTileInfo, sGameController.iStageNum - 1, bPvp);

		m_lRecommCharBagIdx.Clear();

		iCurCount = sGameController.iCookieSpawn;

		// Splits iCookieSpawn into decimal digits, least significant first, one per cookie kind.
		// Example: 1203 gives counts 3, 0, 2, 1 for kinds 1 to 4 and 0 for the rest; digits beyond
		// the eighth are ignored.
		for (int i = 0; i < 8; i++)
		{
			m_aiRecommCookies[i] = iCurCount % 10;
			iCurCount /= 10;
			m_abRecommCookiesSet[i] = false;
		}
		
		// The flags must be cleared here because the scans below run only in pass 0, and pass 1
		// relies on the flags they left.
		System.Array.Clear(m_abRecommCheckFlag, 0, 32);
		
		for (int iNum = 0; iNum < 2; iNum++)
		{
			if (bPvp)
			{
				//	For Just iType == 0 : Using AddList
				if (iNum == 0)
				{

					// A flag turns on at the first matching cell and stays on for the rest of the
					// scan and for pass 1.
					for (int iW = 0; iW < MAXSIZE_W; iW++)
					{
						for (int iH = 0; iH < MAXSIZE_H; iH++)
						{
							sTileInfo = m_sRecommTileInfo[iW, iH];
							//	Check Robot
							if (m_abRecommCheckFlag[0] == false && sTileInfo.i4B_123 == 7)
							{
								m_abRecommCheckFlag[0] = true;
							}
							//	Check Laser
							if (m_abRecommCheckFlag[1] == false && sTileInfo.i4B_123 >= 11 && sTileInfo.i4B_123 <= 16)
							{
								m_abRecommCheckFlag[1] = true;
							}
							//	Check Firework
							if (m_abRecommCheckFlag[2] == false && sTileInfo.i6B_123 == 6)
							{
								m_abRecommCheckFlag[2] = true;
							}
							//	Check Cookie Spawn
							if (m_abRecommCheckFlag[3] == false && sTileInfo.i5C_123 == 70)
							{
								m_abRecommCheckFlag[3] = true;
							}
							//	Check Wrapped Candy
							if (m_abRecommCheckFlag[4] == false && sTileInfo.i4B_123 >= 27 && sTileInfo.i4B_123 <= 29)
							{
								m_abRecommCheckFlag[4] = true;
							}
							//	Check Mozzarella
							if (m_abRecommCheckFlag[5] == false && sTileInfo.i5C_123 == 71 && sTileInfo.i6B_123 == 10)
							{
								m_abRecommCheckFlag[5] = true;
							}
							//	Check Half Star
							if (m_abRecommCheckFlag[6] == false && sTileInfo.i6B_123 >= 11 && sTileInfo.i6B_123 <= 16)
							{
								m_abRecommCheckFlag[6] = true;
							}
							//	Check : Crates(Weak)
							if (m_abRecommCheckFlag[7] == false && sTileInfo.i4B_123 >= 17 && sTileInfo.i4B_123 <= 19)
							{
								m_abRecommCheckFlag[7] = true;
							}
							//	Check Laser(Horizontal, Vertical)(Weak)
							if (m_abRecommCheckFlag[8] == false && sTileInfo.i6B_123 >= 1 && sTileInfo.i6B_123 <= 5)
							{
								m_abRecommCheckFlag[8] = true;
							}
							//	Big Blocker Check
							if (m_abRecommCheckFlag[9] == false && sTileInfo.i4B_123 >= 1 && sTileInfo.i4B_123 <= 3)
							{
								m_abRecommCheckFlag[9] = true;
							}
						}
					}
				}
				
				// Character kind 46 is tried first in both the PvP and stage branches, so it takes
				// precedence over every map-based pick.
				iBagIdx = BM_GetRecommBagIdx(46); // Pvp
				if (iBagIdx > -1)
				{
					BM_CheckRecommCompareCookie(iBagIdx, iNum);
				}

				// Check Recommend Flags
				for (int i = 0; i < 32; i++)
				{
					if (m_abRecommCheckFlag[i] == true)
					{
						iBagIdx = -1;
						switch (i)
						{
						case 0:
							iBagIdx = BM_GetRecommBagIdx(6); // Robot
							break;
						case 1:
							iBagIdx = BM_GetRecommBagIdx(20); // Laser
							break;
						case 2:
							iBagIdx = BM_GetRecommBagIdx(18); // Firework
							break;
						case 3:
							iBagIdx = BM_GetRecommBagIdx(25); // Cookie Spawn
							break;
						case 4:
							iBagIdx = BM_GetRecommBagIdx(23); // Cookie Wrapped Candy
							break;
						case 5:
							iBagIdx = BM_GetRecommBagIdx(24); // Moca
							break;
						case 6:
							iBagIdx = BM_GetRecommBagIdx(26); // Half Star
							break;
						case 7:
							iBagIdx = BM_GetRecommBagIdx(21); // Crates Weak
							break;
						case 8:
							iBagIdx = BM_GetRecommBagIdx(16); // Horizontal/Vertical Weak
							break;
						case 9:
							iBagIdx = BM_GetRecommBagIdx(0); // Turu Rimova
							break;
						}
						if (iBagIdx > -1)
						{
							BM_CheckRecommCompareCookie(iBagIdx, iNum);
						}
					}
				}

				iBagIdx = BM_GetRecommBagIdx(4); // Jelly
				if (iBagIdx > -1)
				{
					BM_CheckRecommCompareCookie(iBagIdx, iNum);
				}

				iBagIdx = BM_GetRecommBagIdx(12); // Giant Chocolate
				if (iBagIdx > -1)
				{
					BM_CheckRecommCompareCookie(iBagIdx, iNum);
				}

				iBagIdx = BM_GetRecommBagIdx(13); // Puzzle Cookie
				if (iBagIdx > -1)
				{
					BM_CheckRecommCompareCookie(iBagIdx, iNum);
				}

				iBagIdx = BM_GetRecommBagIdx(2); // Choco
				if (iBagIdx > -1)
				{
					BM_CheckRecommCompareCookie(iBagIdx, iNum);
				}
				
				iBagIdx = BM_GetRecommBagIdx(3); // Milky
				if (iBagIdx > -1)
				{
					BM_CheckRecommCompareCookie(iBagIdx, iNum);
				}
				
				// Seven kinds are tried in this fixed order after the map-based picks; the switch
				// only maps the loop counter to a kind.
				for (int i = 0; i < 7; i++)
				{
					switch(i)
					{
					case 0:
						iCompareVal = 5; // Soda
						break;
					case 1:
						iCompareVal = 27; // Jordan
						break;
					case 2:
						iCompareVal = 7; // Chick
						break;
					case 3:
						iCompareVal = 8; // Lion
						break;
					case 4:
						iCompareVal = 9; // Monkey
						break;
					case 5:
						iCompareVal = 10; // Moca
						break;
					case 6:
						iCompareVal = 11; // Whip
						break;
					}

					iBagIdx = BM_GetRecommBagIdx((iCompareVal));
					if (iBagIdx > -1)
					{
						BM_CheckRecommCompareCookie(iBagIdx, iNum);
					}
				}
			}
			else
			{
				iBagIdx = BM_GetRecommBagIdx(46); // Pvp
				if (iBagIdx > -1)
				{
					BM_CheckRecommCompareCookie(iBagIdx, iNum);
				}

				// Mission kinds other than 2, 4 and 5 add nothing here, and the code moves on to
				// the map checks.
				switch (sGameController.iMissionKind)
				{
				case 2: // Clear Mission
					iBagIdx = BM_GetRecommBagIdx(17); // Richard
					if (iBagIdx > -1)
					{
						if (BM_CheckRecommCompareCookie(iBagIdx, iNum) == true)
						{

						}
					}
					break;
				case 4: // Gather Mission
					iBagIdx = BM_GetRecommBagIdx(6); // Robot
					if (iBagIdx > -1)
					{
						if (BM_CheckRecommCompareCookie(iBagIdx, iNum) == true)
						{

						}
					}
					break;
				case 5: // Some Type Mission
					for (int i = 0; i < 7; i++)
					{
						switch(i)
						{
						case 0:
							iCompareVal = 5; // Soda
							break;
						case 1:
							iCompareVal = 27; // Jordan
							break;
						case 2:
							iCompareVal = 7; // Chick
							break;
						case 3:
							iCompareVal = 8; // Lion
							break;
						case 4:
							iCompareVal = 9; // Monkey
							break;
						case 5:
							iCompareVal = 10; // Moca
							break;
						case 6:
							iCompareVal = 11; // Whip
							break;
						}

						// Each iTypeN divided by 100, minus one, selects a loop position; e.g.
						// iType1 = 300 gives 2, which picks kind 7. The break ends the loop after
						// the first kind that gets added, so at most one of these seven is
						// recommended per pass.
						if (sGameController.iType1/100-1 == i ||
						    sGameController.iType2/100-1 == i ||
						    sGameController.iType3/100-1 == i ||
						    sGameController.iType4/100-1 == i ||
						    sGameController.iType5/100-1 == i)
						{
							iBagIdx = BM_GetRecommBagIdx(iCompareVal);
							if (iBagIdx > -1)
							{
								if (BM_CheckRecommCompareCookie(iBagIdx, iNum) == true)
								{
									break;
								}
							}
						}
					}
					break;
				}

				// The stage scan uses its own flag numbering, with index 2 unused, so the case
				// numbers below differ from the PvP branch.
				if (iNum == 0)
				{
					for (int iW = 0; iW < MAXSIZE_W; iW++)
					{
						for (int iH = 0; iH < MAXSIZE_H; iH++)
						{
							sTileInfo = m_sRecommTileInfo[iW, iH];

							//	Check Cookie Spawn
							if (m_abRecommCheckFlag[0] == false && sTileInfo.i5C_123 == 70)
							{
								m_abRecommCheckFlag[0] = true;
							}
							//	Check Wrapped Candy
							if (m_abRecommCheckFlag[1] == false && sTileInfo.i6B_123 >= 20 && sTileInfo.i6B_123 <= 22)
							{
								m_abRecommCheckFlag[1] = true;
							}
							//	Check BomCookie
							if (m_abRecommCheckFlag[3] == false && sTileInfo.i4B_123 >= 401 && sTileInfo.i4B_123 <= 415)
							{
								m_abRecommCheckFlag[3] = true;
							}
							//	Check Half Star
							if (m_abRecommCheckFlag[4] == false && sTileInfo.i6B_123 >= 11 && sTileInfo.i6B_123 <= 16)
							{
								m_abRecommCheckFlag[4] = true;
							}
							//	Check : Crates(Weak)
							if (m_abRecommCheckFlag[5] == false && sTileInfo.i4B_123 >= 17 && sTileInfo.i4B_123 <= 19)
							{
								m_abRecommCheckFlag[5] = true;
							}
							//	Check Laser
							if (m_abRecommCheckFlag[6] == false && sTileInfo.i4B_123 >= 11 && sTileInfo.i4B_123 <= 16)
							{
								m_abRecommCheckFlag[6] = true;
							}
							//	Check Firework
							if (m_abRecommCheckFlag[7] == false && sTileInfo.i6B_123 == 6)
							{
								m_abRecommCheckFlag[7] = true;
							}
							//	Check Laser(Horizontal, Vertical)(Weak)
							if (m_abRecommCheckFlag[8] == false && sTileInfo.i6B_123 >= 1 && sTileInfo.i6B_123 <= 5)
							{
								m_abRecommCheckFlag[8] = true;
							}
							//	Check Jelly
							if (m_abRecommCheckFlag[9] == false && sTileInfo.i4B_123 >= 201 && sTileInfo.i4B_123 <= 212)
							{
								m_abRecommCheckFlag[9] = true;
							}
							//	Big Blocker Check
							if (m_abRecommCheckFlag[10] == false && sTileInfo.i4B_123 >= 1 && sTileInfo.i4B_123 <= 3)
							{
								m_abRecommCheckFlag[10] = true;
							}
						}
					}
				}

				// Check Recommend Flags
				for (int i = 0; i < 32; i++)
				{
					if (m_abRecommCheckFlag[i] == true)
					{
						iBagIdx = -1;
						switch (i)
						{
						case 0:
							iBagIdx = BM_GetRecommBagIdx(25); // Cookie Spawn
							break;
						case 1:
							iBagIdx = BM_GetRecommBagIdx(24); // Cookie Wrapped Candy
							break;
						case 3:
							iBagIdx = BM_GetRecommBagIdx(22); // Bom
							break;
						case 4:
							iBagIdx = BM_GetRecommBagIdx(26); // Half Star
							break;
						case 5:
							iBagIdx = BM_GetRecommBagIdx(21); // Crates Weak
							break;
						case 6:
							iBagIdx = BM_GetRecommBagIdx(20); // Laser
							break;
						case 7:
							iBagIdx = BM_GetRecommBagIdx(18); // Firework
							break;
						case 8:
							iBagIdx = BM_GetRecommBagIdx(16); // Horizontal/Vertical Weak
							break;
						case 9:
							iBagIdx = BM_GetRecommBagIdx(1); // Turu Jinger
							break;
						case 10:
							iBagIdx = BM_GetRecommBagIdx(0); // Turu Romava
							break;
						}
						if (iBagIdx > -1)
						{
							BM_CheckRecommCompareCookie(iBagIdx, iNum);
						}
					}
				}

				// These kinds are only considered when the stage has a positive move count.
				if (sGameController.iMoves > 0)
				{
					iBagIdx = BM_GetRecommBagIdx(14); // Turufina
					if (iBagIdx > -1)
					{
						BM_CheckRecommCompareCookie(iBagIdx, iNum);
					}
				}

				if (sGameController.iMoves > 0)
				{
					iBagIdx = BM_GetRecommBagIdx(4); // Jelly
					if (iBagIdx > -1)
					{
						BM_CheckRecommCompareCookie(iBagIdx, iNum);
					}
				}
				
				if (sGameController.iMoves > 0)
				{
					iBagIdx = BM_GetRecommBagIdx(12); // Giant Chocolate
					if (iBagIdx > -1)
					{
						BM_CheckRecommCompareCookie(iBagIdx, iNum);
					}
				}

				if (sGameController.iMoves > 0)
				{
					iBagIdx = BM_GetRecommBagIdx(13); // Puzzle Cookie
					if (iBagIdx > -1)
					{
						BM_CheckRecommCompareCookie(iBagIdx, iNum);
					}
				}
				
				if (sGameController.iMoves > 0)
				{
					iBagIdx = BM_GetRecommBagIdx(2); // Choco
					if (iBagIdx > -1)
					{
						BM_CheckRecommCompareCookie(iBagIdx, iNum);
					}
				}
				
				if (sGameController.iMoves > 0)
				{
					iBagIdx = BM_GetRecommBagIdx(3); // Milky
					if (iBagIdx > -1)
					{
						BM_CheckRecommCompareCookie(iBagIdx, iNum);
					}
				}

				if (sGameController.iMoves > 0)
				{
					for (int i = 0; i < 7; i++)
					{
						switch(i)
						{
						case 0:
							iCompareVal = 5; // Soda
							break;
						case 1:
							iCompareVal = 27; // Jordan
							break;
						case 2:
							iCompareVal = 7; // Chick
							break;
						case 3:
							iCompareVal = 8; // Lion
							break;
						case 4:
							iCompareVal = 9; // Monkey
							break;
						case 5:
							iCompareVal = 10; // Moca
							break;
						case 6:
							iCompareVal = 11; // Whip
							break;
						}
						iBagIdx = BM_GetRecommBagIdx(iCompareVal);
						if (iBagIdx > -1)
						{
							BM_CheckRecommCompareCookie(iBagIdx, iNum);
						}
					}
				}

				// Kind 15 is tried last on every stage pass, whether or not the stage has moves.
				iBagIdx = BM_GetRecommBagIdx(15); // Yemina
				if (iBagIdx > -1)
				{
					BM_CheckRecommCompareCookie(iBagIdx, iNum);
				}
			}
		}
	}
	#endregion

	/// <summary>
	/// Empties the bag and marks every deck slot empty with -1, the value the slot checks in this
	/// class treat as unassigned.
	/// </summary>
	public void BM_RemoveAllCharacter()
	{
		MonoSingleton<BM_cAppController>.Instance.sUserInfo.lCharBag.Clear();

		for(int iNum=0; iNum<MonoSingleton<BM_cAppController>.Instance.sUserInfo.alCharBagIndex.Length; iNum ++)
		{
			MonoSingleton<BM_cAppController>.Instance.sUserInfo.alCharBagIndex[iNum] = -1;
		}
	}

	#region Character Slot Control
	//	Open CharSlot
	//	가지고 있는 캐릭 슬롯을 몇개나 열어 줄 것인지?
	public void BM_SetCharSlotCnt(int iOpenCharCnt)
	{
		//	Check User Info Before Set
		MonoSingleton<BM_cAppController>.Instance.sUserInfo.iOpenCharSlotCnt = iOpenCharCnt;
		
		//	UI Refresh
		switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
		{
		// Refreshes whichever UI in the current scene shows the slots. In the lobby with no window
		// open the whole shelf is rebuilt; otherwise the character window's buttons are redrawn.
		// The in-game scene needs no refresh.
		case "0_Lobby" :
			if (MonoSingleton<BM_cUIController>.Instance.eCurrentMode.Equals(BM_eWindowMode.eNOTOPENED))
			{
				BM_SetCharShelf();		// 진입했을 경우 재배치
			}
			else if (MonoSingleton<BM_cUIController>.Instance.cCharacterUI.isActiveAndEnabled)
			{
				MonoSingleton<BM_cUIController>.Instance.cCharacterUI.ViewMount();	// ButtonState 새로고침
			}
			break;
		case "0_World_Map" :
			if (MonoSingleton<BM_cUIController>.Instance.eCurrentMode.Equals(BM_eWindowMode.eSTAGEVIEW))
			{
				MonoSingleton<BM_cUIController>.Instance.cStageInfoUI.BM_ViewUseChar();
			}
			else if(MonoSingleton<BM_cUIController>.Instance.cCharacterUI.isActiveAndEnabled)
			{
				MonoSingleton<BM_cUIController>.Instance.cCharacterUI.ViewMount();	// ButtonState 새로고침
			}
			break;
		case "0_PVP" :
			// The PvP controller is looked up in the scene on each call; when its character window
			// is hidden, the deck display is rebuilt instead.
			BM_cUIPVPController cPVPController = FindObjectOfType<BM_cUIPVPController>();
			if(cPVPController.cCharUI.isActiveAndEnabled)
			{
				cPVPController.cCharUI.ViewMount();	// ButtonState 새로고침
			}
			else
			{
				cPVPController.BM_SetPVPDeck();
			}
			break;
		case "0_InGame" :
			break;
		}
		// The slot count is saved after the UI refresh, under the same key whichever scene is
		// active.
		MonoSingleton<BM_cAppController>.Instance.BM_cSaveData("cmn1", false);	//	Open CharSlot Saved
	}

	/// <summary>
	/// Returns a fresh three-entry array where slot i is open when i &lt;= iOpenCharSlotCnt, so a
	/// count of 0 opens only slot 0 and a count of 2 opens all three. Reading it also writes -1
	/// into each locked slot of alCharBagIndex, so every caller resets those slots as a side
	/// effect.
	/// </summary>
	public bool[] IsOpenCharSlot
	{
		get
		{
			int iOpenCharSlotCnt = MonoSingleton<BM_cAppController>.Instance.sUserInfo.iOpenCharSlotCnt;

			bool[] bIsOpenCharSlot = new bool[3];

			for(int iNum = 0 ; iNum < bIsOpenCharSlot.Length ; iNum++ )
			{
				bIsOpenCharSlot[iNum] = true;
			}

			for (int i = (iOpenCharSlotCnt + 1); i < 3; i++)
			{
				bIsOpenCharSlot[i] = false;
				MonoSingleton<BM_cAppController>.Instance.sUserInfo.alCharBagIndex[i] = -1;
			}
			return bIsOpenCharSlot;
		}
	}

	//	로비 화면에서 캐릭터 슬롯 구매
	private void LobbyBuyCharSlot()
	{
		// Ignored while bClickBook is set on the scene controller; otherwise it offers the slot
		// after the currently open count.
		if(MonoSingleton<BM_cSceneController>.Instance.bClickBook)
			return;

		BM_BuyCharSlot(MonoSingleton<BM_cAppController>.Instance.sUserInfo.iOpenCharSlotCnt);
	}
	
	/// <summary>
	/// Opens the purchase popup for the next slot: iCurSlot 0 opens it for the second slot and 1
	/// for the third, and other values do nothing. Nothing opens once the stored count exceeds 2.
	/// This method does not change the slot count itself.
	/// </summary>
	public void BM_BuyCharSlot(int iCurSlot)
	{
		//	Check if max slot
		if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.iOpenCharSlotCnt > 2)
		{
			return;
		}

		//	시작은 항상 1개
		switch(iCurSlot)
		{
		case 0 :	//	2개째로 열어줌
			BM_cItemBuyBox BB = Instantiate(MonoSingleton<BM_cAppController>.Instance.goPopup_ItemBuy).GetComponent<BM_cItemBuyBox>();
			BB.Init(6);
			break;
		case 1 :	//	3개째로 열어줌
			BB = Instantiate(MonoSingleton<BM_cAppController>.Instance.goPopup_ItemBuy).GetComponent<BM_cItemBuyBox>();
			BB.Init(7);
			break;
		}		
	}
	#endregion

	/// <summary>
	/// Appends a new bag entry with charIndex = iCharIdx*5 + (iRank-1), e.g. kind 6 at rank 3 gives
	/// 32, then renumbers every entry's lBagIndex to its list position. Because the entries are
	/// structs, each one is copied out, changed and written back into the list.
	/// </summary>
	public void BM_AddCharacter(int iCharIdx, int iRank, int iDeckIndex = -1)
	{
		BM_sCharacterBag sCharBag = new BM_sCharacterBag();

		sCharBag.charIndex = iCharIdx*5 + (iRank-1);
		sCharBag.bSetDeck = false;
		sCharBag.iDeckNum = 0;
		sCharBag.bRecommend = false;	//	True : if it's a recommended character / False : else
		sCharBag.lmeruid = 0;
		sCharBag.lBagIndex = MonoSingleton<BM_cAppController>.Instance.sUserInfo.lCharBag.Count;

		MonoSingleton<BM_cAppController>.Instance.sUserInfo.lCharBag.Add(sCharBag);

		int iAddedLastBagIdx = -1;
		//	Input LBagIndex
		for (int lNum = 0; lNum < MonoSingleton<BM_cAppController>.Instance.sUserInfo.lCharBag.Count; lNum ++)
		{
			BM_sCharacterBag sCharBag2 = MonoSingleton<BM_cAppController>.Instance.sUserInfo.lCharBag[lNum];
			sCharBag2.lBagIndex = lNum;
			MonoSingleton<BM_cAppController>.Instance.sUserInfo.lCharBag[lNum] = sCharBag2;

			// This is a value comparison against the new struct, whose lBagIndex was set to its
			// position before the add, so only the added entry matches.
			if(MonoSingleton<BM_cAppController>.Instance.sUserInfo.lCharBag[lNum].Equals(sCharBag))
			{
				iAddedLastBagIdx = lNum;
			}
		}

		//	if iDeckIndex is plus
		if (iDeckIndex > 0)
		{
			//	Append Dictionary
			BM_sCharacterBag sCharBag3 = MonoSingleton<BM_cAppController>.Instance.sUserInfo.lCharBag[iAddedLastBagIdx];
			// Only a deck index above zero equips the new entry, so both the default -1 and 0
			// leave it unequipped; the matching slot in alCharBagIndex then points at the new bag
			// position.
			sCharBag3.bSetDeck = true;
			sCharBag3.iDeckNum = iDeckIndex;
			MonoSingleton<BM_cAppController>.Instance.sUserInfo.lCharBag[iAddedLastBagIdx] = sCharBag3;
			MonoSingleton<BM_cAppController>.Instance.sUserInfo.alCharBagIndex[iDeckIndex] = iAddedLastBagIdx;
		}
	}

	/// <summary>
	/// Clears all deck slots, then fills slot i with the i-th recommended bag index for as many
	/// slots as both arrays allow. Locked slots are skipped, so a locked slot discards its matching
	/// recommendation rather than passing it to the next slot. Call BM_SetRecommCharacter first, or
	/// the list from the previous stage is used.
	/// </summary>
	public void BM_AutoRecomSetting()
	{
		//	Clear
		for (int iNum=0; iNum<MonoSingleton<BM_cAppController>.Instance.sUserInfo.alCharBagIndex.Length; iNum++)
		{
			MonoSingleton<BM_cAppController>.Instance.sUserInfo.alCharBagIndex[iNum] = -1;
		}
		
		for(int i = 0, iMax = Mathf.Min(MonoSingleton<BM_cAppController>.Instance.sUserInfo.alCharBagIndex.Length, m_lRecommCharBagIdx.Count); i < iMax; i++ )
		{
			if(IsOpenCharSlot[i])
			{
				MonoSingleton<BM_cAppController>.Instance.sUserInfo.alCharBagIndex[i] = m_lRecommCharBagIdx[i];
			}
		}
	}

	public void BM_SetCharShelf()
	{
		//	튜토리얼 플래그가 있으면 instance를 만들지 않음
		if(string.IsNullOrEmpty(MonoSingleton<BM_cAppController>.Instance.sUserInfo.strSessionID))
		{
			// With no session ID, a deck whose three slots are all 0 is treated as new, and no
			// shelf objects are built.
			bool bNew = false;
			if(MonoSingleton<BM_cAppController>.Instance.sUserInfo.alCharBagIndex[0] == 0 &&
			   MonoSingleton<BM_cAppController>.Instance.sUserInfo.alCharBagIndex[1] == 0 &&
			   MonoSingleton<BM_cAppController>.Instance.sUserInfo.alCharBagIndex[2] == 0)
			{
				bNew = true;
			}
			if(bNew)
				return;
		}
		
		switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
		{
		case "0_Lobby" :
			// The shelf parent is found by name under the third lobby UI set. Old shelf children
			// are destroyed first, but Unity removes them only at the end of the frame, so they
			// still count as children until then.
			GameObject goParent = MonoSingleton<BM_cUIController>.Instance.goSetOnLobby[2].transform.FindChild("CharacterShelf_Lobby").gameObject;
			long[] lBagIndex = MonoSingleton<BM_cAppController>.Instance.sUserInfo.alCharBagIndex;
			BM_sUserInfo sUserInfo = MonoSingleton<BM_cAppController>.Instance.sUserInfo;
			int iCellHeight = 150;
			int iHeightScrollOffset = 30;		//	스크롤 기본 위치에서 보정치

			for (int iIdx = 0 ; iIdx < goParent.transform.childCount; iIdx++ )
			{
				Destroy(goParent.transform.GetChild(iIdx).gameObject);
			}


			// Each of the three slots gets either a lock image that opens the slot purchase on
			// click, or the animated character of its assigned bag entry; an open slot set to -1
			// gets nothing.
			for (int i = 0; i < 3; i++)
			{
				GameObject CharacterShelfShareObject = null;

				// IsOpenCharSlot is read once per slot, so locked slots are also reset to -1
				// during this loop.
				if (!MonoSingleton<BM_cCharacter>.Instance.IsOpenCharSlot[i])
				{
					CharacterShelfShareObject = new GameObject();
					UITexture _CharTexture = new GameObject().AddComponent<UITexture>();
					_CharTexture.transform.parent = CharacterShelfShareObject.transform;
					_CharTexture.mainTexture = MonoSingleton<BM_cAppController>.Instance.texSlotLockLobby;

					CharacterShelfShareObject.transform.parent = goParent.transform;
					BM_cAppController.SetLayerRecursive(CharacterShelfShareObject, 9);
					CharacterShelfShareObject.transform.localScale = new Vector3(1f,1f,1f);

					switch(i)
					{
					case 0:
						// X is scaled by the screen aspect: at 1280 x 720 it is -320000 / 720 *
						// 1280 / 720, about -790. Y puts slot 0 at 30, slot 1 at 180 and slot 2 at
						// -120, so slot 1 sits above slot 0.
						CharacterShelfShareObject.transform.localPosition = new Vector3(-320000f / Screen.height * Screen.width / 720f, iHeightScrollOffset, 0f);
						break;
					case 1:
						CharacterShelfShareObject.transform.localPosition = new Vector3(-320000f / Screen.height * Screen.width / 720f, iCellHeight + iHeightScrollOffset, 0f);
						break;
					case 2:
						CharacterShelfShareObject.transform.localPosition = new Vector3(-320000f / Screen.height * Screen.width / 720f, -iCellHeight + iHeightScrollOffset, 0f);
						break;
					}

					_CharTexture.MakePixelPerfect();
					_CharTexture.gameObject.AddComponent<UIEventTrigger>();
					_CharTexture.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(LobbyBuyCharSlot));
					
					// The collider matches the texture size and is raised by half its height,
					// because the bottom pivot puts the image above the object's origin.
					_CharTexture.pivot = UIWidget.Pivot.Bottom; //앵커
					_CharTexture.transform.localPosition = Vector3.zero; //리포지션
					_CharTexture.gameObject.AddComponent<BoxCollider>();
					_CharTexture.GetComponent<BoxCollider>().size = new Vector3(_CharTexture.width, _CharTexture.height , 0);  //콜라이더 사이즈 설정
					_CharTexture.GetComponent<BoxCollider>().center = new Vector3(0, _CharTexture.height / 2f , 0); //콜라이더 센터 설정
					_CharTexture.depth = -1;
				}
				else if (lBagIndex[i] > -1)
				{
					// A slot that points past the end of the bag is reset to -1 and left empty.
					if (sUserInfo.lCharBag.Count <= lBagIndex[i])
					{
						MonoSingleton<BM_cAppController>.Instance.sUserInfo.alCharBagIndex[i] = -1;
						continue;
					}

					// The prefab is chosen by character kind, padded to three digits with "D3", so
					// kind 6 gives 006; the full charIndex, rank included, is passed to the
					// animation component.
					CharacterShelfShareObject = Instantiate(Resources.Load<GameObject>(MonoSingleton<BM_cAppController>.Instance.StrbString(new object[] { "CharAnim/AnimChar/C", (sUserInfo.lCharBag[(int)lBagIndex[i]].charIndex / 5).ToString("D3") }))) as GameObject;

					BM_cAnimCharacter _CharAnim = CharacterShelfShareObject.transform.FindChild("AnimObject").GetComponent<BM_cAnimCharacter>();
					_CharAnim.iCharIndex = sUserInfo.lCharBag[(int)lBagIndex[i]].charIndex;
					CharacterShelfShareObject.transform.parent = goParent.transform;
					_CharAnim.gameObject.layer = 9;
					BM_cAppController.SetLayerRecursive(CharacterShelfShareObject, 9);
					CharacterShelfShareObject.transform.localScale = new Vector3(.7f,.7f,.7f);

					switch(i)
					{
					case 0:
						CharacterShelfShareObject.transform.localPosition = new Vector3(-320000f / Screen.height * Screen.width / 720f, iHeightScrollOffset, 0f);
						break;
					case 1:
						CharacterShelfShareObject.transform.localPosition = new Vector3(-320000f / Screen.height * Screen.width / 720f, iCellHeight + iHeightScrollOffset, 0f);
						break;
					case 2:
						CharacterShelfShareObject.transform.localPosition = new Vector3(-320000f / Screen.height * Screen.width / 720f, -iCellHeight + iHeightScrollOffset, 0f);
						break;
					}
					
					_CharAnim.eCharType = BM_eCharacterType.eSETLOBBYSHELF;
					
					// The collider sits on the animation object, 256 wide and raised by 128, so it
					// covers the area above its base.
					BoxCollider BC = _CharAnim.GetComponent<BoxCollider>();
					BC.size = new Vector2(256, 256);
					BC.center = new Vector2(0, 128);
					
					_CharAnim.eCharAnimState = BM_eCharAnimState.eIDLE;
					
					BM_cCharacterWndOpenButton cWndOpen = _CharAnim.gameObject.AddComponent<BM_cCharacterWndOpenButton>();
					
					cWndOpen.cConnectedUI = MonoSingleton<BM_cUIController>.Instance.cCharacterUI;
					
					// Keeps the animation component for each slot; BM_RemoveDeck destroys its
					// parent, the instantiated prefab root, through this reference.
					goCharShelfObject[i] = _CharAnim;
					BM_cAppController.SetLayerRecursive(goCharShelfObject[i].gameObject, 9);
				}
			}
			break;
		}
	}

	//	Find SettingCnt
	private int BM_SettingCount()
	{
		// Counts the assigned deck slots (any value above -1), except that all three slots set to
		// 0 count as none, the same new-deck case BM_SetCharShelf checks.
		int iSetCount = 0;

		bool bNew = false;
		if(MonoSingleton<BM_cAppController>.Instance.sUserInfo.alCharBagIndex[0] == 0 &&
		   MonoSingleton<BM_cAppController>.Instance.sUserInfo.alCharBagIndex[1] == 0 &&
		   MonoSingleton<BM_cAppController>.Instance.sUserInfo.alCharBagIndex[2] == 0)
		{
			bNew = true;
		}


		for(int iNum = 0; iNum < MonoSingleton<BM_cAppController>.Instance.sUserInfo.alCharBagIndex.Length; iNum++)
		{
			if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.alCharBagIndex[iNum] > -1 && !bNew)
				iSetCount++;
		}

		return iSetCount;
	}

	//	Remove Deck
	public void BM_RemoveDeck(int iSetIndex)
	{
		BM_sCharacterBag sCharBag = new BM_sCharacterBag();

		// Removal only happens while the character window is active and more than one slot is
		// assigned, so the last assigned character cannot be removed here. It destroys the first
		// child of the window's slot, destroys the shelf object for that slot if one exists, and
		// clears the slot.
		if (MonoSingleton<BM_cUIController>.Instance.cCharacterUI.gameObject.activeSelf && BM_SettingCount() > 1)
		{
			Destroy(MonoSingleton<BM_cUIController>.Instance.cCharacterUI.ArrgoJoinCharacter[iSetIndex].transform.GetChild(0).gameObject);
			sCharBag.bSetDeck = false;

			if (goCharShelfObject[iSetIndex] != null)
			{
				Destroy(goCharShelfObject[iSetIndex].transform.parent.gameObject);
				goCharShelfObject[iSetIndex] = null;
			}
			
			MonoSingleton<BM_cAppController>.Instance.sUserInfo.alCharBagIndex[iSetIndex] = -1;
		}
	}

	//	진화 캐릭 획득
	public void BM_OpenPopupRevolution(int lBagIndex)
	{
		// While a message box is open, the popup is allowed only in the in-game scene; while the
		// heart purchase box is open, it never opens.
		if(MonoSingleton<BM_cAppController>.Instance.bOpenMsgBox)
		{
			if(!UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("0_InGame"))
				return;
		}

		if(MonoSingleton<BM_cAppController>.Instance.bOpenHeartBuyBox)
			return;

		GameObject goEvolutionPopup = (GameObject)Instantiate(Resources.Load("Prefab/Popup_CharEvolve"));
		goEvolutionPopup.transform.localPosition = Vector3.zero;
		goEvolutionPopup.GetComponent<BM_cEvolutionCharBox>().OpenRevoPopup(lBagIndex);
	}
}
