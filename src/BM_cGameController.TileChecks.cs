public partial class BM_cGameController : MonoSingleton<BM_cGameController>
{
    /// <summary>
    /// Returns true unless the tile at (y, x) matches one of the listed exclusions on i4B_123 or
    /// i6B_123, or has any positive iD4_ or iD5_ value. Unlike BM_IsCookieTile it never reads i1W_5
    /// or the iD1_ fields, and it lets i6B_123 values 6 and 11 to 16 through. m_asTile is indexed
    /// without a bounds test, so (y, x) must lie inside the array or the access throws
    /// IndexOutOfRangeException.
    /// </summary>
    public bool BM_IsBatchCookieTile(int y, int x)
    {
        _sTileInfo sTile = m_asTile[y, x];
        if (sTile.i4B_123 >= 101 && sTile.i4B_123 <= 111) return false;
        if (sTile.i4B_123 >= 201 && sTile.i4B_123 <= 212) return false;
        if (sTile.i4B_123 >= 401 && sTile.i4B_123 <= 415) return false;
        if (sTile.i6B_123 >= 101 && sTile.i6B_123 <= 111) return false;
        if (sTile.i6B_123 >= 201 && sTile.i6B_123 <= 212) return false;
        if (sTile.iD4_12 > 0 || sTile.iD4_34 > 0 || sTile.iD4_56 > 0) return false;
        if (sTile.iD5_12 > 0 || sTile.iD5_34 > 0 || sTile.iD5_56 > 0) return false;
        if (sTile.i4B_123 == 4 || sTile.i4B_123 == 5 || sTile.i4B_123 == 6) return false;
        if (sTile.i4B_123 == 10) return false;
        if (sTile.i6B_123 >= 1 && sTile.i6B_123 <= 5) return false;
        if (sTile.i4B_123 == 7) return false;
        if (sTile.i4B_123 >= 11 && sTile.i4B_123 <= 16) return false;
        if (sTile.i4B_123 >= 17 && sTile.i4B_123 <= 20) return false;
        if (sTile.i6B_123 == 7) return false;
        if (sTile.i6B_123 >= 301 && sTile.i6B_123 <= 309) return false;
        if (sTile.i6B_123 >= 20 && sTile.i6B_123 <= 22) return false;
        if (sTile.i4B_123 == 24) return false;
        if (sTile.i4B_123 == 25) return false;
        if (sTile.i4B_123 >= 21 && sTile.i4B_123 <= 23) return false;
        if (sTile.i6B_123 == 23) return false;
        if (sTile.i6B_123 >= 24 && sTile.i6B_123 <= 26) return false;
        if (sTile.i6B_123 >= 27 && sTile.i6B_123 <= 28) return false;
        return true;
    }

    /// <summary>
    /// Narrower than BM_IsCookieTile: it has no checks for the 101 to 111, 201 to 212 and 401 to
    /// 415 ranges, the iD1_ fields, or i4B_123 values 4, 5, 6 and 10. A tile whose only mark is
    /// i4B_123 = 105 is therefore not a cookie tile, yet a cookie on it still counts as movable
    /// here. BM_CanComingCookie and CanMoveCookieTile apply this test to a neighbour that holds a
    /// cookie.
    /// </summary>
    public bool BM_IsMovingCookieTile(int y, int x)
    {
        _sTileInfo sTile = m_asTile[y, x];
        if (sTile.i1W_5 == 1) return false;
        if (sTile.i6B_123 >= 1 && sTile.i6B_123 <= 5) return false;
        if (sTile.i6B_123 == 6) return false;
        if (sTile.i4B_123 == 7) return false;
        if (sTile.i4B_123 >= 11 && sTile.i4B_123 <= 16) return false;
        if (sTile.i4B_123 >= 17 && sTile.i4B_123 <= 20) return false;
        if (sTile.i6B_123 >= 11 && sTile.i6B_123 <= 16) return false;
        if (sTile.i6B_123 >= 301 && sTile.i6B_123 <= 309) return false;
        if (sTile.i6B_123 == 7) return false;
        if (sTile.i6B_123 >= 20 && sTile.i6B_123 <= 22) return false;
        if (sTile.i4B_123 == 24) return false;
        if (sTile.i4B_123 == 25) return false;
        if (sTile.i4B_123 >= 21 && sTile.i4B_123 <= 23) return false;
        if (sTile.i6B_123 == 23) return false;
        if (sTile.i6B_123 >= 24 && sTile.i6B_123 <= 26) return false;
        if (sTile.i6B_123 >= 27 && sTile.i6B_123 <= 28) return false;
        return true;
    }

    /// <summary>
    /// The strictest cookie test in this class. It rejects the tile when i1W_5 is 1, when any iD1_
    /// field is positive, or when i4B_123 or i6B_123 matches any listed value or range. It returns
    /// true only after every check passes. IsSpawnTileLine relies on it to decide whether a spawn
    /// line is broken.
    /// </summary>
    public bool BM_IsCookieTile(int y, int x)
    {
        _sTileInfo sTile = m_asTile[y, x];
        if (sTile.i1W_5 == 1) return false;
        if (sTile.i4B_123 >= 101 && sTile.i4B_123 <= 111) return false;
        if (sTile.i4B_123 >= 201 && sTile.i4B_123 <= 212) return false;
        if (sTile.i4B_123 >= 401 && sTile.i4B_123 <= 415) return false;
        if (sTile.i6B_123 >= 101 && sTile.i6B_123 <= 111) return false;
        if (sTile.i6B_123 >= 201 && sTile.i6B_123 <= 212) return false;
        if (sTile.iD1_1 > 0) return false;
        if (sTile.iD1_2 > 0) return false;
        if (sTile.iD1_34 > 0) return false;
        if (sTile.iD1_56 > 0) return false;
        if (sTile.i4B_123 == 4 || sTile.i4B_123 == 5 || sTile.i4B_123 == 6) return false;
        if (sTile.i4B_123 == 10) return false;
        if (sTile.i6B_123 >= 1 && sTile.i6B_123 <= 5) return false;
        if (sTile.i6B_123 == 6) return false;
        if (sTile.i4B_123 == 7) return false;
        if (sTile.i4B_123 >= 11 && sTile.i4B_123 <= 16) return false;
        if (sTile.i4B_123 >= 17 && sTile.i4B_123 <= 20) return false;
        if (sTile.i6B_123 == 7) return false;
        if (sTile.i6B_123 >= 301 && sTile.i6B_123 <= 309) return false;
        if (sTile.i6B_123 >= 11 && sTile.i6B_123 <= 16) return false;
        if (sTile.i6B_123 >= 20 && sTile.i6B_123 <= 22) return false;
        if (sTile.i4B_123 == 24) return false;
        if (sTile.i4B_123 == 25) return false;
        if (sTile.i4B_123 >= 21 && sTile.i4B_123 <= 23) return false;
        if (sTile.i6B_123 == 23) return false;
        if (sTile.i6B_123 >= 24 && sTile.i6B_123 <= 26) return false;
        if (sTile.i6B_123 >= 27 && sTile.i6B_123 <= 28) return false;
        return true;
    }

    /// <summary>
    /// Differs from BM_Is3MatchingCookieTile only in also rejecting i6B_123 == 6. Both accept every
    /// other value, including values that the other tile tests refuse.
    /// </summary>
    public bool BM_IsMatchingCookieTile(int y, int x)
    {
        _sTileInfo sTile = m_asTile[y, x];
        if (sTile.i6B_123 == 6) return false;
        if (sTile.i6B_123 >= 11 && sTile.i6B_123 <= 16) return false;
        return true;
    }

    public bool BM_Is3MatchingCookieTile(int y, int x)
    {
        _sTileInfo sTile = m_asTile[y, x];
        if (sTile.i6B_123 >= 11 && sTile.i6B_123 <= 16) return false;
        return true;
    }

    /// <summary>
    /// The order of checks matters. The early true returns run before BM_IsBlockTile, so they hold
    /// even on a tile with no flow. Example: i4B_123 = 405 with i6B_123 = 27 gives false when
    /// m_iStonePuzComplete is 2, because the 401 to 415 test comes first. Otherwise it gives true
    /// through the 27 to 28 test.
    /// </summary>
    public bool BM_IsMovingMilkTile(int y, int x)
    {
        _sTileInfo sTile = m_asTile[y, x];
        // When i1W_5 is 1 the answer is settled here: true for every i6B_123 except 7, whatever
        // the other fields hold.
        if (sTile.i1W_5 == 1)
        {
            return sTile.i6B_123 != 7;
        }
        if (sTile.i4B_123 == 4 || sTile.i4B_123 == 5 || sTile.i4B_123 == 6) return true;
        if (sTile.i4B_123 == 10) return true;
        if (sTile.i6B_123 >= 301 && sTile.i6B_123 <= 309) return true;
        // These checks apply only while m_iStonePuzComplete equals 2. An i4B_123 from 401 to 415
        // then refuses the tile outright. An iD4_7 or iD4_8 of 1 accepts it even when i4B_123
        // holds another nonzero value.
        if (m_iStonePuzComplete == 2)
        {
            if (sTile.i4B_123 >= 401 && sTile.i4B_123 <= 415) return false;
            if (sTile.iD4_7 == 1 || sTile.iD4_8 == 1) return true;
        }
        if (sTile.i6B_123 >= 27 && sTile.i6B_123 <= 28) return true;
        // From here on only a plain tile passes. It must have flow, no positive i4B_123 or
        // i6B_123, and no positive iD1_, iD4_ or iD5_ field.
        if (BM_IsBlockTile(y, x)) return false;
        if (sTile.i4B_123 > 0) return false;
        if (sTile.i6B_123 > 0) return false;
        if (sTile.iD1_1 > 0 || sTile.iD1_2 > 0 || sTile.iD1_34 > 0 || sTile.iD1_56 > 0) return false;
        if (sTile.iD4_12 > 0 || sTile.iD4_34 > 0 || sTile.iD4_56 > 0) return false;
        if (sTile.iD5_12 > 0 || sTile.iD5_34 > 0 || sTile.iD5_56 > 0) return false;
        return true;
    }

    /// <summary>
    /// A shorter exclusion list than the cookie tests. i1W_5, the iD fields, and i4B_123 values 7
    /// and above 10 are not checked here, so a tile whose only mark is i4B_123 = 12 still gives
    /// true.
    /// </summary>
    public bool BM_IsItemTile(int y, int x)
    {
        _sTileInfo sTile = m_asTile[y, x];
        if (sTile.i4B_123 >= 101 && sTile.i4B_123 <= 111) return false;
        if (sTile.i4B_123 >= 201 && sTile.i4B_123 <= 212) return false;
        if (sTile.i4B_123 >= 401 && sTile.i4B_123 <= 415) return false;
        if (sTile.i6B_123 >= 101 && sTile.i6B_123 <= 111) return false;
        if (sTile.i6B_123 >= 201 && sTile.i6B_123 <= 212) return false;
        if (sTile.i4B_123 == 4 || sTile.i4B_123 == 5 || sTile.i4B_123 == 6) return false;
        if (sTile.i6B_123 == 7) return false;
        if (sTile.i6B_123 >= 301 && sTile.i6B_123 <= 309) return false;
        if (sTile.i6B_123 >= 20 && sTile.i6B_123 <= 22) return false;
        if (sTile.i6B_123 == 23) return false;
        return true;
    }

    /// <summary>
    /// Checks tile (y, x) against sTile2, a struct passed by value, through three groups in turn:
    /// i4B_123, then i5C_123, then i6B_123. Within each group only the first matching branch
    /// applies, and true needs all three groups to pass. Example: sTile.i4B_123 = 2 with
    /// sTile2.i4B_123 = 8 gives false. With sTile2.i4B_123 = 2, the i5C_123 and i6B_123 groups
    /// still decide.
    /// </summary>
    public bool BM_IsCanMirrorTile(int y, int x, _sTileInfo sTile2)
    {
        _sTileInfo sTile = m_asTile[y, x];
        int iLayer4 = sTile.i4B_123;
        // Values 1 to 3 and 7 to 9 refuse each other in both directions. This branch refuses an
        // sTile2 in 7 to 9, and the 7 to 9 branch refuses an sTile2 in 1 to 3.
        if (iLayer4 >= 1 && iLayer4 <= 3)
        {
            if (sTile2.i4B_123 >= 7 && sTile2.i4B_123 <= 9) return false;
        }
        else if (iLayer4 >= 4 && iLayer4 <= 6)
        {
            return false;
        }
        else if (iLayer4 >= 7 && iLayer4 <= 9)
        {
            if (sTile2.i4B_123 >= 1 && sTile2.i4B_123 <= 3) return false;
            if (sTile2.i6B_123 >= 11 && sTile2.i6B_123 <= 16) return false;
        }
        else if ((iLayer4 >= 10 && iLayer4 <= 23) || (iLayer4 >= 101 && iLayer4 <= 111)
            || (iLayer4 >= 201 && iLayer4 <= 212) || (iLayer4 >= 901 && iLayer4 <= 905))
        {
            return false;
        }

        // i5C_123 is read only from the board tile. A value of 70 refuses outright, while 71 to 73
        // refuse only an sTile2 whose i4B_123 is from 1 to 3.
        if (sTile.i5C_123 == 70) return false;
        if (sTile.i5C_123 >= 71 && sTile.i5C_123 <= 73)
        {
            if (sTile2.i4B_123 >= 1 && sTile2.i4B_123 <= 3) return false;
        }

        // The i6B_123 groups also refuse each other mutually. Values 1 to 5 and 6 refuse each
        // other, and 11 to 16 refuse 1 to 6 on sTile2, while 1 to 5 refuse 11 to 16.
        int iLayer6 = sTile.i6B_123;
        if (iLayer6 >= 1 && iLayer6 <= 5)
        {
            if (sTile2.i4B_123 >= 7 && sTile2.i4B_123 <= 9) return false;
            if (sTile2.i6B_123 == 6) return false;
            if (sTile2.i6B_123 >= 11 && sTile2.i6B_123 <= 16) return false;
        }
        else if (iLayer6 == 6)
        {
            if (sTile2.i6B_123 >= 1 && sTile2.i6B_123 <= 5) return false;
        }
        else if (iLayer6 >= 11 && iLayer6 <= 16)
        {
            if (sTile2.i4B_123 >= 7 && sTile2.i4B_123 <= 9) return false;
            if (sTile2.i6B_123 >= 1 && sTile2.i6B_123 <= 6) return false;
        }
        else if ((iLayer6 >= 20 && iLayer6 <= 22) || (iLayer6 >= 101 && iLayer6 <= 111)
            || (iLayer6 >= 201 && iLayer6 <= 212) || (iLayer6 >= 301 && iLayer6 <= 310))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// True when either i4B_123 or i6B_123 lies in 101 to 111. BM_IsBatchCookieTile,
    /// BM_IsCookieTile and BM_IsItemTile all exclude this same range.
    /// </summary>
    public bool BM_IsPipeImgTile(int y, int x)
    {
        _sTileInfo sTile = m_asTile[y, x];
        if (sTile.i4B_123 >= 101 && sTile.i4B_123 <= 111) return true;
        if (sTile.i6B_123 >= 101 && sTile.i6B_123 <= 111) return true;
        return false;
    }

    /// <summary>
    /// Returns a code rather than a bool. It gives 2 when iKind is 0 and i4B_123 is in 201 to 212,
    /// and 3 when iKind is 1 and i6B_123 is in that range. Any other iKind or value gives 0.
    /// </summary>
    public int BM_IsPuzzleImgTile(int iKind, int y, int x)
    {
        _sTileInfo sTile = m_asTile[y, x];
        if (iKind == 0 && sTile.i4B_123 >= 201 && sTile.i4B_123 <= 212) return 2;
        if (iKind == 1 && sTile.i6B_123 >= 201 && sTile.i6B_123 <= 212) return 3;
        return 0;
    }

    /// <summary>
    /// Tells whether anything can still reach tile (iIdxy, iIdxx). It looks at the three cells
    /// behind it against its flow: straight behind first, then the two diagonals beside that.
    /// Example: a tile flowing 2 (towards y-1) has back direction 1, so it checks (y+1, x), then
    /// direction 5 at (y+1, x-1), then 6 at (y+1, x+1).
    /// </summary>
    private bool BM_CanComingCookie(int iIdxy, int iIdxx)
    {
        int[] aiFromDir = new int[3];
        int[] aiNeighbourDir = new int[3];
        int iNextX = 0;
        int iNextY = 0;
        int iIncomingDir = 0;
        aiFromDir[0] = BM_GetBlockBackDir(BM_GetBlockDir(iIdxy, iIdxx), iIdxy, iIdxx);
        aiFromDir[1] = GetSideDirMoving(aiFromDir[0], 0);
        aiFromDir[2] = GetSideDirMoving(aiFromDir[0], 1);
        for (int i = 0; i < 3; i++)
        {
            if (i == 0)
            {
                switch (aiFromDir[i])
                {
                    case 1: iNextX = iIdxx; iNextY = iIdxy + 1; break;
                    case 2: iNextX = iIdxx; iNextY = iIdxy - 1; break;
                    case 3: iNextX = iIdxx - 1; iNextY = iIdxy; break;
                    case 4: iNextX = iIdxx + 1; iNextY = iIdxy; break;
                }
            }
            else
            {
                switch (aiFromDir[i])
                {
                    case 5: iNextX = iIdxx - 1; iNextY = iIdxy + 1; break;
                    case 7: iNextX = iIdxx - 1; iNextY = iIdxy - 1; break;
                    case 8: iNextX = iIdxx + 1; iNextY = iIdxy - 1; break;
                    case 6: iNextX = iIdxx + 1; iNextY = iIdxy + 1; break;
                }
            }
            // The first of the three cells that holds a movable cookie decides the result alone,
            // and later cells are not checked. iIncomingDir is the direction from that cell
            // towards (iIdxy, iIdxx), which is the opposite of aiFromDir[i].
            if (m_acCookie[iNextY, iNextX] != null && BM_IsMovingCookieTile(iNextY, iNextX))
            {
                switch (aiFromDir[i])
                {
                    case 1: iIncomingDir = 2; break;
                    case 2: iIncomingDir = 1; break;
                    case 3: iIncomingDir = 4; break;
                    case 4: iIncomingDir = 3; break;
                    case 5: iIncomingDir = 8; break;
                    case 6: iIncomingDir = 7; break;
                    case 7: iIncomingDir = 6; break;
                    case 8: iIncomingDir = 5; break;
                }
                // The neighbour's cookie can come in only if that direction is its own flow or one
                // of the two diagonals beside it. Example: a neighbour at direction 5 gives
                // iIncomingDir 8. With flow 2 its sides are 7 and 8, so 8 matches and true is
                // returned.
                aiNeighbourDir[0] = BM_GetBlockDir(iNextY, iNextX);
                aiNeighbourDir[1] = GetSideDirMoving(aiNeighbourDir[0], 0);
                aiNeighbourDir[2] = GetSideDirMoving(aiNeighbourDir[0], 1);
                for (int j = 0; j < 3; j++)
                {
                    if (iIncomingDir == aiNeighbourDir[j]) return true;
                }
                return false;
            }
            // For the straight cell only, a spawn tile counts. A positive iD1_56 there is also
            // used as an index into m_asPipeInfo, and the check then moves to the cell that feeds
            // that pipe's entrance. That cell is found from iPipeInTileX, iPipeInTileY and the
            // back direction of iPipeInDir.
            if (i == 0 && BM_IsSpawnFromTile(iNextY, iNextX)) return true;
            if (i == 0 && m_asTile[iNextY, iNextX].iD1_56 > 0)
            {
                int iPipeIdx = m_asTile[iNextY, iNextX].iD1_56;
                int iPipeX = m_asPipeInfo[iPipeIdx].iPipeInTileX;
                int iPipeY = m_asPipeInfo[iPipeIdx].iPipeInTileY;
                int iPipeDir = m_asPipeInfo[iPipeIdx].iPipeInDir;
                iPipeDir = BM_GetBlockBackDir(iPipeDir, iPipeY, iPipeX);
                switch (iPipeDir)
                {
                    case 1: iNextX = iPipeX; iNextY = iPipeY + 1; break;
                    case 2: iNextX = iPipeX; iNextY = iPipeY - 1; break;
                    case 3: iNextX = iPipeX - 1; iNextY = iPipeY; break;
                    case 4: iNextX = iPipeX + 1; iNextY = iPipeY; break;
                }
            }
            // Otherwise the chosen cell, straight or diagonal, counts when it is a cookie tile
            // with flow on an unbroken line from a spawn tile. IsSpawnTileLine returns 0 or more
            // in that case.
            if (!BM_IsBlockTile(iNextY, iNextX) && BM_IsCookieTile(iNextY, iNextX) && IsSpawnTileLine(iNextY, iNextX) > -1)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Takes a cookie object from m_opCookie and places it under trCookieRoot at the cell's
    /// position. It then registers the cookie in m_acCookie at (iIdxy, iIdxx), replacing any
    /// reference held there.
    /// </summary>
    private void BM_CreateCookie(int iIdxy, int iIdxx, BM_eCookieKind cookieKind)
    {
        UnityEngine.GameObject goCookie = m_opCookie.OPool_NewItem();
        BM_cCookie cCookie = goCookie.GetComponent<BM_cCookie>();
        goCookie.transform.parent = trCookieRoot;
        goCookie.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
        // Rows grow downwards on screen: column x maps to x * TILE_SIZE and row y maps to -y *
        // TILE_SIZE in local space.
        goCookie.transform.localPosition = new UnityEngine.Vector3((float)(iIdxx * TILE_SIZE), (float)(-iIdxy * TILE_SIZE), 0f);
        goCookie.tag = "Cookie";
        m_acCookie[iIdxy, iIdxx] = cCookie;
        m_acCookie[iIdxy, iIdxx].iRow = iIdxy;
        m_acCookie[iIdxy, iIdxx].iCol = iIdxx;
        m_acCookie[iIdxy, iIdxx].bUsingClipImg = false;
        cCookie.eMyKind = cookieKind;
        // The shuffle kind starts equal to the real kind.
        cCookie.eMyShuffleKind = cookieKind;
        m_acCookie[iIdxy, iIdxx].SetSpriteRendererValue();
        // cookieKind must have an enum value of at least 1, because its sprite sits at that value
        // minus 1 in m_asprCookies. A value of 1, for example, uses element 0.
        m_acCookie[iIdxy, iIdxx].sprrdrCookie.sprite = m_asprCookies[(int)cookieKind - 1];
        m_acCookie[iIdxy, iIdxx].sprrdrCookie.sortingOrder = COOKIE_SORTINGORDER_S;
        // Only a rainbow cookie starts an in-game effect coroutine at creation.
        if (cCookie.eMyKind == BM_eCookieKind.eRAINBOW)
        {
            StartCoroutine(BM_CoStartInGameEf(63, m_acCookie[iIdxy, iIdxx], -1, -1, 0, 0, 0f, 0f, 0));
        }
    }

    /// <summary>
    /// A block tile is no board cell: it has no flow direction (i1W_1 is 0, as on an empty map
    /// entry), or it lies off the map.
    /// </summary>
    public bool BM_IsBlockTile(int y, int x)
    {
        // Bounds are checked against the current map size (m_iMapSizeH, m_iMapSizeW), so off-map
        // cells count as blocks rather than throwing.
        if (y < 0 || y >= m_iMapSizeH || x < 0 || x >= m_iMapSizeW) return true;
        return m_asTile[y, x].i1W_1 == 0;
    }

    /// <summary>
    /// Spawn tiles carry their spawner number (1 to 8) in i1W_34.
    /// </summary>
    public bool BM_IsSpawnFromTile(int y, int x)
    {
        if (y < 0 || y >= m_iMapSizeH || x < 0 || x >= m_iMapSizeW) return false;
        return m_asTile[y, x].i1W_34 > 0;
    }

    /// <summary>
    /// Flow direction of the tile (1 to 4 straight, 5 to 8 diagonal, 0 none), from i1W_1.
    /// </summary>
    public int BM_GetBlockDir(int y, int x)
    {
        // Off-map cells give 0, the same as a tile with no flow.
        if (y < 0 || y >= m_iMapSizeH || x < 0 || x >= m_iMapSizeW) return 0;
        return m_asTile[y, x].i1W_1;
    }

    /// <summary>
    /// The opposite direction: 1-2, 3-4, 5-8 and 6-7 swap; anything else gives 0.
    /// </summary>
    public int BM_GetSimpleBackDir(int iDir)
    {
        switch (iDir)
        {
            case 1: return 2;
            case 2: return 1;
            case 3: return 4;
            case 4: return 3;
            case 5: return 8;
            case 6: return 7;
            case 7: return 6;
            case 8: return 5;
        }
        return 0;
    }

    /// <summary>
    /// Back direction of iDir seen from tile (y, x); off the map there is none.
    /// </summary>
    public int BM_GetBlockBackDir(int iDir, int y, int x)
    {
        // Inside the map the position has no effect, and the result equals
        // BM_GetSimpleBackDir(iDir).
        if (y < 0 || y >= m_iMapSizeH || x < 0 || x >= m_iMapSizeW) return 0;
        return BM_GetSimpleBackDir(iDir);
    }

    /// <summary>
    /// The two diagonals beside a straight direction: iSide 0 gives the left one (x-1), 1 the
    /// right one (x+1); for 3 and 4, 0 is the lower (y+1) and 1 the upper (y-1) one.
    /// </summary>
    public int GetSideDirMoving(int iDir, int iSide)
    {
        // Diagonal directions and 0 have no sides and give 0.
        switch (iDir)
        {
            case 1: return (iSide == 0) ? 5 : 6;
            case 2: return (iSide == 0) ? 7 : 8;
            case 3: return (iSide == 0) ? 5 : 7;
            case 4: return (iSide == 0) ? 6 : 8;
        }
        return 0;
    }

    /// <summary>
    /// True while a moving cookie is on its way into tile (y, x).
    /// </summary>
    public bool IsComingCookie(int y, int x)
    {
        // lMovingCookie exposes a size count and may hold null entries, which are skipped.
        // iTarIdx2 is matched against the row and iTarIdx1 against the column.
        if (lMovingCookie == null) return false;
        for (int i = 0; i < lMovingCookie.size; i++)
        {
            if (lMovingCookie[i] == null) continue;
            if (lMovingCookie[i].iTarIdx2 == y && lMovingCookie[i].iTarIdx1 == x) return true;
        }
        return false;
    }

    /// <summary>
    /// Steps back along the straight flow from (y, x) until a spawn tile: returns the number of
    /// steps (0 on the spawn tile itself, 1 on the cell it feeds), or -1 when the path reaches a
    /// cell that carries no cookies, or no flow, before any spawn tile.
    /// </summary>
    public int IsSpawnTileLine(int y, int x)
    {
        int iCurY = y;
        int iCurX = x;
        int iBackX = 0;
        int iBackY = 0;
        // The walk is capped at MAXSIZE_H steps and then gives -1. Example: take a spawn tile at
        // (0, 3) and cells (1, 3) and (2, 3), all flowing 1 (towards y+1). From (2, 3), back
        // direction 2 leads to (1, 3), then to (0, 3), where the spawn test returns 2.
        for (int i = 0; i < MAXSIZE_H; i++)
        {
            if (BM_IsSpawnFromTile(iCurY, iCurX)) return i;
            // The start cell is exempt from this test, so a start cell that is not a cookie tile
            // can still walk back to a spawn tile.
            if (i > 0 && (BM_IsBlockTile(iCurY, iCurX) || !BM_IsCookieTile(iCurY, iCurX))) return -1;
            switch (BM_GetBlockBackDir(BM_GetBlockDir(iCurY, iCurX), iCurY, iCurX))
            {
                case 1: iBackX = iCurX; iBackY = iCurY + 1; break;
                case 2: iBackX = iCurX; iBackY = iCurY - 1; break;
                case 3: iBackX = iCurX - 1; iBackY = iCurY; break;
                case 4: iBackX = iCurX + 1; iBackY = iCurY; break;
                // Diagonal flow (5 to 8) and no flow end the line here.
                default: return -1;
            }
            // The cell behind must itself flow into this one, or the line is broken here.
            if (BM_GetBlockDir(iBackY, iBackX) != BM_GetBlockDir(iCurY, iCurX)) return -1;
            iCurY = iBackY;
            iCurX = iBackX;
        }
        return -1;
    }

    /// <summary>
    /// A cookie at (iSelY, iSelX) may slide sideways into (iTarY, iTarX) only when nothing can come
    /// into that tile straight from behind: no movable cookie, none on its way, and no working
    /// spawner or spawn line there.
    /// </summary>
    public bool CanMoveCookieTile(int iSelY, int iSelX, int iTarY, int iTarX)
    {
        int iBackX = 0;
        int iBackY = 0;
        // The back cell of the target is found against the target's straight flow; it is the cell
        // that could refill the target. The move is allowed when the target has diagonal or no
        // flow, when the back cell is off the map, or when the back cell is the selected cookie's
        // own cell.
        switch (BM_GetBlockBackDir(BM_GetBlockDir(iTarY, iTarX), iTarY, iTarX))
        {
            case 1: iBackX = iTarX; iBackY = iTarY + 1; break;
            case 2: iBackX = iTarX; iBackY = iTarY - 1; break;
            case 3: iBackX = iTarX - 1; iBackY = iTarY; break;
            case 4: iBackX = iTarX + 1; iBackY = iTarY; break;
            default: return true;
        }
        if (iBackX < 0 || iBackX >= m_iMapSizeW || iBackY < 0 || iBackY >= m_iMapSizeH) return true;
        if (iBackY == iSelY && iBackX == iSelX) return true;

        if (m_acCookie[iBackY, iBackX] != null && BM_IsMovingCookieTile(iBackY, iBackX)) return false;
        if (IsComingCookie(iBackY, iBackX)) return false;
        // A spawner behind the target blocks the move unless spawning is stopped. That means
        // either bSpawnStop is set for all spawners, or abSpawnStop is set for this one, found by
        // its number.
        if (BM_IsSpawnFromTile(iBackY, iBackX))
        {
            return bSpawnStop || abSpawnStop[m_asTile[iBackY, iBackX].i1W_34];
        }
        // The spawn tile itself gives 0 and has been handled above, so > 0 here catches cells
        // further down a spawn line.
        if (!BM_IsBlockTile(iBackY, iBackX) && BM_IsCookieTile(iBackY, iBackX) && IsSpawnTileLine(iBackY, iBackX) > 0) return false;
        return true;
    }

    /// <summary>
    /// When the step from (iSelY, iSelX) to (iTarY, iTarX) goes through a pipe (the next tile along
    /// the flow is a pipe entrance whose exit leads to the target), the cookie is put at the pipe
    /// exit so it travels the last step from there, and true is returned.
    /// </summary>
    public bool BM_CheckPipeMoveCookie(BM_cCookie cCookie, int iSelY, int iSelX, int iTarY, int iTarX)
    {
        // (iNextY, iNextX) is the tile one step along the selected tile's straight flow. Diagonal
        // or no flow means there is no pipe move.
        int iNextX = iSelX;
        int iNextY = iSelY;
        switch (BM_GetBlockDir(iSelY, iSelX))
        {
            case 1: iNextY = iSelY + 1; break;
            case 2: iNextY = iSelY - 1; break;
            case 3: iNextX = iSelX - 1; break;
            case 4: iNextX = iSelX + 1; break;
            default: return false;
        }
        if (iNextX < 0 || iNextX >= m_iMapSizeW || iNextY < 0 || iNextY >= m_iMapSizeH) return false;

        // A positive iD1_34 on that tile is read as an index into m_asPipeInfo. BM_CanComingCookie
        // reads the entrance fields of the same table through iD1_56.
        int iPipeIdx = m_asTile[iNextY, iNextX].iD1_34;
        if (iPipeIdx <= 0) return false;

        int iOutX = m_asPipeInfo[iPipeIdx].iPipeOutTileX;
        int iOutY = m_asPipeInfo[iPipeIdx].iPipeOutTileY;
        int iExitX = iOutX;
        int iExitY = iOutY;
        // The exit is one step from the pipe's out tile in iPipeOutDir; any other direction value
        // leaves the exit on the out tile itself. Example: out tile (5, 1) with direction 1 gives
        // exit (6, 1), so a target at (6, 1) matches.
        switch (m_asPipeInfo[iPipeIdx].iPipeOutDir)
        {
            case 1: iExitY = iOutY + 1; break;
            case 2: iExitY = iOutY - 1; break;
            case 3: iExitX = iOutX - 1; break;
            case 4: iExitX = iOutX + 1; break;
        }
        if (iExitX != iTarX || iExitY != iTarY) return false;

        // Only the cookie's transform is moved, to the out tile; m_acCookie is not changed here.
        // Vector3 is a struct, so assigning m_v3SetValue copies its value into localPosition.
        m_v3SetValue.Set(iOutX * TILE_SIZE, -iOutY * TILE_SIZE, 0f);
        cCookie.trCookie.localPosition = m_v3SetValue;
        return true;
    }
}
