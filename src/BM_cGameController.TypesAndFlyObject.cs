/*
 * Moves a UI object along a curved path over several frames, then applies the game effect tied to
 * its arrival, such as lowering a mission counter, changing a cookie or removing a tile block. The
 * nested structs are plain data records for board pieces, characters and effects that the rest of
 * the partial controller fills in. BM_CoStartFlyObjectEf samples the curve once into a 101-entry
 * table and steps an index through it each frame at a speed set by the fly style. The type
 * argument picks the setup work, the per-frame extras and the arrival work. It sets the shared
 * m_bShowMission flag on launch for every type except 4 and clears it at the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class BM_cGameController : MonoSingleton<BM_cGameController> {

    /// <summary>
    /// Values of iGameEnd: -1 before the first stage is set up, 0 while playing, then the result.
    /// </summary>
    public enum eGameEnd
    {
        NONE = -1,
        PLAY = 0,
        SUCCESS = 1,
        FAIL = 2,
    }

    /// <summary>
    /// Values of m_iPVPMode: 0 the normal race of several players, 1 the attack battle.
    /// </summary>
    public enum ePVPMode
    {
        BASIC_3VS3 = 0,
        TIME_ATTACK = 1,
    }

    /// <summary>
    /// UI object indexes for BM_cUI_Ingame.TransformUIObjectPosition.
    /// </summary>
    public enum BM_ResultEffect
    {
        Pos_Add_Blood = 10,     // the move counter
    }


    /// <summary>
    /// Marked Serializable so Unity can store these structs in serialized fields; Unity's
    /// serializer skips multidimensional arrays, so fields such as bool[,] and int[,] here are not
    /// kept that way and stay null until code assigns them.
    /// </summary>
    [System.Serializable]
    public struct _sArrowInfo
    {
        public int ix;
        public int iy;
        public int iTarx;
        public int iTary;
        public int iArrowDir;
        public int iArrowActiveCnt;
        public GameObject goArrowObjShow;
        public GameObject goArrowObj;
        public Transform trsArrow;
        public bool bStart;
    }

    [System.Serializable]
    public struct _sBlockInfo
    {
        public GameObject goBlock;
        public Transform[] atrLayer;
        public SpriteRenderer[] asprrdrLayer;
    }

    [System.Serializable]
    public struct _sCharPosInfo
    {
        public Vector2 v2CharPosEye;
        public Vector2 v2CharPosCenter;
        public Vector2 v2CharPosSkill1;
        public Vector2 v2CharPosSkill2;
    }

    [System.Serializable]
    public struct _sCookieHint
    {
        public int iCookieHintSpecialType;
        public int iCookieHintX;
        public int iCookieHintY;
        public int iCookieHintMvX;
        public int iCookieHintMvY;
        /// <summary>
        /// A two-dimensional array, so Unity does not serialize it and it must be allocated in code
        /// before use.
        /// </summary>
        public bool[,] abCookieHint;
    }

    [System.Serializable]
    public struct _sDuckInfo
    {
        public int iDuckTileX;
        public int iDuckTileY;
        public int iDuckSize;
        public int iDuckImgN;
        public bool bSave;
        public bool bSetting;
    }

    [System.Serializable]
    public struct _sIngameBossChar
    {
        public BM_sBossStatus sCharStat;
        public int aiCharDeck;
        public GameObject goCharacter;
        public GameObject goSkillReady;
        public GameObject goSkillReady2;
        public GameObject goSkillDieEf;
        public GameObject goSkillDieEf2;

        public Vector3 v3CharMvPos;

        public Vector2 v2CharEye;
        public Vector2 v2CharCenter;
        public Vector2 v2CharSkill1;
        public Vector2 v2CharSkill2;

        public float fCharShadowBaseY;

        public int iBossGage;
        public int iBossMaxGage;

        public bool bReadySkill;
        public bool bUsingSkill;

        public int iPhase;

        public int iCrazyMode;
        public bool bUsingCrazyMode;

        public GameObject goSkillWait;
        public GameObject goCrazyEf;

        public Vector2 v2GaugebarPosition;

        public bool bBossCheckMilk;
    }

    [System.Serializable]
    public struct _sIngameChar
    {
        public BM_sCharacterStatus sCharStat;
        public int aiCharDeck;
        public GameObject goCharacter;
        public GameObject goSkillReady;
        public GameObject goSkillReady2;

        public Vector3 v3CharMvPos;

        public Vector2 v2CharEye;
        public Vector2 v2CharCenter;
        public Vector2 v2CharSkill1;
        public Vector2 v2CharSkill2;

        public float fCharShadowBaseY;

        public int iGage;
        public int iMaxGage;

        public bool bReadySkill;
        public bool bUsingSkill;
        public bool bChangeBody;
        public bool bAfterBossStartSkill;

        public GameObject goFullGage;
        public GameObject goDontMoveObj;
        public GameObject goDontMoveObj2;

        public int iState;
        public int iCharProcessCnt;
        public int iCharTempValue;
        public int iDotMoveType;
        public int iDontMove;

        public Vector2 v2GaugebarPosition;
    }

    [System.Serializable]
    public struct _sMirrorData
    {
        public int iSely;
        public int iSelx;
        public int iTary;
        public int iTarx;
        public _sTileInfo sBaseInfo;
        public _sTileInfo sModiInfo;
    }

    [System.Serializable]
    public struct _sMirrorInfo
    {
        public bool bMirrorLive;
        public int iPosy;
        public int iPosx;
        public int iMirrorDir;
        public int iMirrorAniType;
        public int iMirrorAniCnt;
        public int iMirrorProcCnt;
        public GameObject goMirrorActiveEf;
        public List<_sMirrorData> lMirrorData;
    }

    [System.Serializable]
    public struct _sMugInfo
    {
        public int ix;
        public int iy;
        public int iMilkIndex;
        public GameObject goMugObj;
        public GameObject goMugEfObj;
    }

    [System.Serializable]
    public struct _sPipeInfo
    {
        public int iPipeIndex;
        public int iPipeInTileX;
        public int iPipeInTileY;
        public int iPipeInDir;
        public int iPipeOutTileX;
        public int iPipeOutTileY;
        public int iPipeOutDir;
    }

    [System.Serializable]
    public struct _sPos
    {
        public int iPosy;
        public int iPosx;
    }

    [System.Serializable]
    public struct _sPuzzleInfo
    {
        public int iPuzzleIndex;
        public int iPuzzleTileX;
        public int iPuzzleTileY;
        public int iPuzzleOrder;
        public int iPuzzleImgDir;
        public int iPuzzleMilkDir;
        public int iPuzzleLayer;
    }

    [System.Serializable]
    public struct _sPuzzlePassMilk
    {
        public GameObject goPuzPassMilk;
        public int iPuzPassMilkImgN;
    }

    [System.Serializable]
    public struct _sPuzzleRootInfo
    {
        public GameObject goPuzzleRoot;
        public int iPuzzleRootIndex;
        public int iPuzzleRootOrder;
        public int iPuzzleRootTileX;
        public int iPuzzleRootTileY;
        public int iPuzzleRootAlphaDir;
    }

    [System.Serializable]
    public struct _sPuzzleRootManager
    {
        /// <summary>
        /// A two-dimensional array, so it is not serialized by Unity and has to be created in code.
        /// </summary>
        public _sPuzzlePassMilk[,] asPuzPassMilk;
        public bool bPRManagerShow;
        public bool bPRManagerComplete;
        public int iPRManagerProcCnt;
        public bool[] abPRManagerReverseMilk;
        public int[] aiPRManagerMilkPassProcCnt;
        public int[] aiPRManagerMilkAniCnt;
        public int[] aiPRManagerMilkAniCurOrder;
        public int[] aiPRManagerPreOpenIndex;
        public int[] aiPRManagerOpenIndex;
        public int iPRManagerInMilk;
    }

    [System.Serializable]
    public struct _sPvpAttInfo
    {
        public int iPvpAttAttAccIdx;
        public int iPvpAttHitAccIdx;
        public int iPVPAttAttType;
    }

    [System.Serializable]
    public struct _sShowtimeExplode
    {
        public int iShowtimeIndex;
        public int iSCookieType;
        public int iIdxX;
        public int iIdxY;
        public int iTarIdxX;
        public int iTarIdxY;
        public int iShowtimeExplodeCnt;
        public int iShowtimeExplodeProCnt;
        public bool bExplodeStart;
        public bool bExplodeEnd;
        public bool bRainbowEvent;
    }

    [System.Serializable]
    public struct _sSlotMachineInfo
    {
        public int ix;
        public int iy;
        public int iSlotMachineIndex;
        public int iSlotMachineType;
        public int iSlotMachineKind;
        public int iSlotMachineMaxImgCnt;
        public int iSlotMachineAniCnt;
        public int iSlotMachineCurImgNum;
        public float[] afRatio;
        public int[] aiImgNum;
        public bool bComplete;
        public bool bMakeCookie;
        public GameObject goSlotMachineObj;
        public GameObject goSlotMachineEfObj;
    }

    [System.Serializable]
    public struct _sSpawnRatio
    {
        /// <summary>
        /// A two-dimensional array; Unity does not serialize it, so it is null until code allocates
        /// it.
        /// </summary>
        public int[,] aiRatio;
    }

    [System.Serializable]
    public struct _sSpreadMilk
    {
        public int ix;
        public int iy;
        public int iMilkIndex;
        public GameObject goMilkObj;
    }

    [System.Serializable]
    public struct _sSpreadMilkEf
    {
        public Transform trMilkEf;
        public bool[] abChkSpreadMilkLine;
        public float[] afSpreadEfDegree;
        public GameObject goMilkEf;
    }

    [System.Serializable]
    public struct _sStonePuzInfo
    {
        public int ix;
        public int iy;
        public int iStoneBlockNum;
        public int iStoneIdx;
        public int iStoneObjIdx;
        public bool bAutoMoving;
        public int iMovingY;
        public int iMovingX;
        public GameObject goStoneShowObj;
    }

    [System.Serializable]
    public struct _sVolcaChocoCheck
    {
        public int ix;
        public int iy;
        public int iVolcaChocoGroupN;
    }

    [System.Serializable]
    public struct _sVolcaChocoInfo
    {
        public int ix;
        public int iy;
        public int iVolcaChocoSize;
        public int iVolcaChocoStep;
        public int iVolcaChocoSmokeCnt;
        public bool bColorAni;
        public GameObject goVolcaChocoSmokeObj;
        public GameObject goVolcaChoco2StepObj;
        public GameObject goVolcaChoco3StepObj;
        public GameObject[] agoVolcaChocoFireObj;
    }


    /// <summary>
    /// Coroutine, so it must be started with StartCoroutine. iType picks the launch setup, the
    /// per-frame extras and the arrival effect. iFlyStyle picks the curve shape, speed and scaling.
    /// For several types iValue carries packed board coordinates (x in the last two digits, y in
    /// the two above). The object is destroyed at the end for every type except 4.
    /// </summary>
    private IEnumerator BM_CoStartFlyObjectEf( GameObject goFly, int iType, int iValue, int iSize, float fTarX, float fTarY, int iFlyStyle, float fMinScale, float fWaitTime )
    {
        //0 : 엔화면 날아가는 쿠키 ( 벽에 부딪히면서 날아감 )
        //1 : 엔드미션 날아가는 쿠키 ( iValue는 몬스터 순서 )
        //2 : 엔드미션 날아가는 얼음  ( iValue는 몬스터 순서 )
        //3 : 엔드미션 날아가는 골든쿠키  ( iValue는 미션 순서 )

        //4 : 초코볼 폭탄 날아가는 카드

        float fTemp;

        // The path is sampled at 0..iMaxPosCnt, so avPos has iMaxPosCnt + 1 entries and iPosCnt is
        // an index into it, not a distance.
        int iMaxPosCnt = 100;
        int iPosCnt = 0;
        int iSpeed = 0;

        Vector2[] avPos = new Vector2[iMaxPosCnt + 1];

        TweenPosition pTween = null;
        float fMidX, fMidY;
        fMidX = 0f;
        fMidY = 0f;

        bool bComplete = true;
        bool bSpeedMove = true;

        // fCheck is read only by fly style 1's scale curve, where it is the path index at which
        // the scale comes back to its base value.
        float fCheck = 88f;

        //4 : 초코볼 폭탄 날아가는 카드
        switch ( iType )
        {
            case 4:
                // For type 4 iValue indexes the portrait array, and that portrait must carry a
                // TweenPosition because the loop reads its tweenFactor every frame.
                pTween = MonoSingleton<BM_cUI_Ingame>.Instance.arGoPortrait[ iValue ].GetComponent<TweenPosition>();

                StartCoroutine( BM_CoStartInGameEf( 20, null, iValue, 0, 0, 0, 0f, 0f ) );
                break;
            default:
                // Every type except 4 raises the shared mission-display flag; it is cleared again
                // after arrival for every type except 4.
                m_bShowMission = true;
                break;
        }

        // The delay comes before the sound and before the start position is read, so a start
        // position changed during the wait is still picked up.
        if ( fWaitTime > 0 )
        {
            yield return new WaitForSeconds( fWaitTime );
        }

        // Type 5 flies silently; all other types play sound effect 4 at launch.
        switch ( iType )
        {
            case 5:
                break;
            default:
                MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf( 4, 0f );
                break;
        }

        // The start point is the object's current local position, so the caller must place goFly
        // before starting this coroutine.
        float fX, fY;
        fX = goFly.transform.localPosition.x;
        fY = goFly.transform.localPosition.y;

        Vector3 vPos = new Vector3( 1f, 1f, 1f );
        Vector3 vScale = new Vector3( 1f, 1f, 1f );

        Vector2 vTempObjPos = new Vector2( fX, fY );

        switch ( iFlyStyle )
        {
            // Style 0: speed is 2 or 3 (Random.Range on ints excludes the top value), and the
            // control point is up to 200 units left or right and 100 to 200 units below the start,
            // which bends the path downward first.
            case 0:
                {
                    iSpeed = UnityEngine.Random.Range( 2, 4 );
                    fTemp = UnityEngine.Random.Range( -200f, 200f );
                    fMidX = fX + fTemp;
                    fTemp = UnityEngine.Random.Range( -200f, -100f );
                    fMidY = fY + fTemp;
                }
                break;
            case 1:
                // Style 1 uses the straight-line midpoint as control point, so the path is a
                // straight line; type 4 moves at 5 steps per frame, others at 3.
                switch ( iType )
                {
                    case 4:
                        {
                            iSpeed = 5;
                        }
                        break;
                    default:
                        {
                            iSpeed = 3;
                        }
                        break;
                }
                fMidX = fX + ( fTarX - fX ) / 2f;
                fMidY = fY + ( fTarY - fY ) / 2f;

                // The peak of style 1's scale curve moves earlier for bigger objects: iSize 4
                // gives fCheck 80.
                if ( iSize > -1 )
                    fCheck -= iSize * 2;
                break;
            // Style 2 is also a straight line, but fast: 8 index steps per frame reach the end in
            // 13 frames.
            case 2:
                iSpeed = 8;
                fMidX = fX + ( fTarX - fX ) / 2f;
                fMidY = fY + ( fTarY - fY ) / 2f;

                fCheck = 88f;
                break;
            // Style 3: speed 3, or 5 for types 8, 9 and 10, with the control point 100 units
            // straight above the start, so the object rises before it turns toward the target.
            case 3:
                {
                    iSpeed = 3;

                    switch ( iType )
                    {
                        case 8:
                        case 9:
                        case 10:
                            {
                                iSpeed = 5;
                            }
                            break;
                    }

                    fMidX = fX;
                    fMidY = fY + 100f;
                }
                break;
        }

        Vector2 vMidPos = new Vector2( fMidX, fMidY );
        Vector2 vTarPos = new Vector2( fTarX, fTarY );

        // Samples Bezier3 at t = i/100 through start, control and target points; the loop then
        // only indexes this table.
        for ( int i = 0; i <= iMaxPosCnt; ++i )
        {
            float t = i / (float)iMaxPosCnt;
            avPos[ i ] = Bezier3( vTempObjPos, vMidPos, vTarPos, t );
        }

        int iSizeCnt = 0;
        // Lower limit used when style 0 or 3 shrinks the object; z stays 1.
        Vector3 v2TempObjSize = new Vector3( fMinScale, fMinScale, 1f );

        // Runs one step per frame until the index passes the end of the table.
        while ( bComplete )
        {
            switch ( iType )
            {
                //4 : 초코볼 폭탄 날아가는 카드
                case 4:
                    {
                        // While the portrait tween is between its ends, the path table is filled
                        // again from the stored control and target values.
                        if ( pTween.tweenFactor > 0f && pTween.tweenFactor < 1f )
                        {
                            vMidPos = new Vector2( fMidX, fMidY );
                            vTarPos = new Vector2( fTarX, fTarY );

                            for ( int i = 0; i <= iMaxPosCnt; ++i )
                            {
                                float t = i / (float)iMaxPosCnt;
                                avPos[ i ] = Bezier3( vTempObjPos, vMidPos, vTarPos, t );
                            }
                        }

                        // The companion effect object follows the same path point 10 units higher,
                        // when it exists.
                        vPos.x = avPos[ iPosCnt ].x;
                        vPos.y = avPos[ iPosCnt ].y + 10;
                        vPos.z = 0;

                        if ( m_goPVPAttFlyObjEf != null )
                        {
                            m_goPVPAttFlyObjEf.transform.localPosition = vPos;
                        }

                        // Indexed by iValue - 1, so type 4 needs iValue of at least 1. When
                        // active, this object sits 90 above the effect, 100 above the path point.
                        if ( m_agoPVPAttFlyAttTypeObj[ iValue - 1 ].activeInHierarchy == true )
                        {
                            vPos.y += 90;
                            m_agoPVPAttFlyAttTypeObj[ iValue - 1 ].transform.localPosition = vPos;
                        }
                    }
                    break;
                case 6:
                    {
                        // Frame counter for the sprite cycle; it is reset long before int
                        // overflow.
                        iSizeCnt++;

                        if ( iSizeCnt > 199999999 )
                        {
                            iSizeCnt = 0;
                        }

                        // Cycles four sprites over six frames: remainders 0, 2, 3 and 5 switch the
                        // image, 1 and 4 keep the previous one.
                        switch ( iSizeCnt % 6 )
                        {
                            case 0:
                                goFly.GetComponent<UI2DSprite>().sprite2D = m_asprBlocks[ 269 ];
                                break;
                            case 2:
                                goFly.GetComponent<UI2DSprite>().sprite2D = m_asprBlocks[ 270 ];
                                break;
                            case 3:
                                goFly.GetComponent<UI2DSprite>().sprite2D = m_asprBlocks[ 271 ];
                                break;
                            case 5:
                                goFly.GetComponent<UI2DSprite>().sprite2D = m_asprBlocks[ 272 ];
                                break;
                        }
                    }
                    break;
                default:
                    //아무것도 아닐시.
                    break;
            }

            // Applied after the type extras, so goFly always uses the unshifted path point.
            vPos.x = avPos[ iPosCnt ].x;
            vPos.y = avPos[ iPosCnt ].y;
            vPos.z = 0;
            goFly.transform.localPosition = vPos;

            switch ( iFlyStyle )
            {
                case 0:
                case 3:
                    {
                        // Once past 40 percent of the path (index above 40), shrinking starts, and
                        // style 0 also speeds up by 2 steps per frame.
                        if ( bSpeedMove && iPosCnt > iMaxPosCnt * 0.4f )
                        {
                            bSpeedMove = false;

                            if ( iFlyStyle == 0 )
                                iSpeed += 2;
                        }

                        if ( !bSpeedMove )
                        {
                            // iSize of -1 turns off scaling, so the object keeps its current
                            // scale.
                            if ( iSize > -1 )
                            {
                                vScale = goFly.transform.localScale;
                                // Shrink per frame is (iSize + 3) * 0.005; for iSize 2 that is
                                // 0.025, so going from scale 1 to a minimum of 0.5 takes 20
                                // frames.
                                vScale.x -= ( iSize + 3 ) * 0.005f;
                                vScale.y -= ( iSize + 3 ) * 0.005f;

                                // Only x is compared, and on underflow both axes snap to
                                // fMinScale.
                                if ( vScale.x < fMinScale )
                                {
                                    vScale = v2TempObjSize;
                                }
                                goFly.transform.localScale = vScale;
                            }
                        }
                    }
                    break;
                case 1:
                    {
                        if ( iSize > -1 )
                        {
                            // Scale = iSize * fMinScale * (1 - (p*p - fCheck*p) * 0.0004) with p =
                            // iPosCnt. For iSize 4, fMinScale 0.25, fCheck 80: p 0 gives 1, p 40
                            // gives 1.64, p 80 gives 1 again and p 100 gives 0.2, so the object
                            // swells mid-flight and shrinks near the target.
                            vScale.x = ( iSize * fMinScale ) - ( iSize * fMinScale * ( ( iPosCnt * iPosCnt ) - ( fCheck * iPosCnt ) ) * 0.0004f );
                        }

                        // With iSize -1, vScale.x keeps its earlier value, so y copies that.
                        vScale.y = vScale.x;

                        goFly.transform.localScale = vScale;
                    }
                    break;
                case 2:
                    {
                        // vScale.x is never changed in style 2, so the object keeps a uniform
                        // scale of 1.
                        vScale.y = vScale.x;

                        goFly.transform.localScale = vScale;
                    }
                    break;
            }

            // With speed 3 the visited indices are 0, 3, ..., 99; the next step, 102, ends the
            // loop.
            iPosCnt += iSpeed;

            // The table's last point may be skipped, so the object is placed exactly on the target
            // before the loop stops.
            if ( iPosCnt > iMaxPosCnt )
            {
                vPos.x = fTarX;
                vPos.y = fTarY;
                vPos.z = 0;
                goFly.transform.localPosition = vPos;
                bComplete = false;
            }

            // Waits one frame per step, so flight time depends on frame rate, not on seconds.
            yield return null;
        }

        switch ( iType )
        {
            //0 : 엔화면 날아가는 쿠키 ( 벽에 부딪히면서 날아감 )
            //1 : 엔드미션 날아가는 쿠키 ( iValue는 몬스터 순서 )
            //2 : 엔드미션 날아가는 얼음  ( iValue는 몬스터 순서 )
            //3 : 엔드미션 날아가는 골든쿠키  ( iValue는 미션 순서 )
            case 0:
            // Types 0 and 1 count toward the mission only when scaling was on (iSize above -1) and
            // the mission kind is 2 or 3.
            case 1:
                if ( iSize > -1 )
                {
                    StartCoroutine( BM_CoStartInGameEf( 70, null, -1, -1, (int)fTarX, (int)fTarY, 0f, 0f ) );

                    switch ( m_iMissionKind )
                    {
                        case 2:
                        case 3:
                            if ( m_iMaxMissionCnt > 0 )
                            {
                                // iValue is the mission slot here. Both the total and the slot
                                // count must be positive, so neither drops below zero, and the
                                // slot's new value is shown in the UI.
                                if ( m_aiCurMissionCnt[ iValue ] > 0 )
                                {
                                    --m_iMaxMissionCnt;
                                    MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetCountNum( iValue, --m_aiCurMissionCnt[ iValue ] );
                                    MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf( 5, 0f );
                                }
                            }
                            break;
                    }
                }
                break;
            case 2:
                {
                    // Type 2 always plays the arrival effect and lowers the counts, with the same
                    // zero guards, whatever the mission kind.
                    StartCoroutine( BM_CoStartInGameEf( 70, null, -1, -1, (int)fTarX, (int)fTarY, 0f, 0f ) );

                    if ( m_iMaxMissionCnt > 0 )
                    {
                        if ( m_aiCurMissionCnt[ iValue ] > 0 )
                        {
                            --m_iMaxMissionCnt;
                            MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetCountNum( iValue, --m_aiCurMissionCnt[ iValue ] );
                            MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf( 5, 0f );
                        }
                    }
                }
                break;
            case 3:
                {
                    MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf( 5, 0f );
                    // Type 3 clears the current UI slot and plays the effect at that slot. It then
                    // moves to the next slot, so each arrival fills the next one in order, and it
                    // adds 1500 to the score.
                    MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetCountNum( m_iUIMissionChkCnt, 0 );
                    StartCoroutine( BM_CoStartInGameEf( 70, null, -1, -1, (int)MonoSingleton<BM_cUI_Ingame>.Instance.arrv3MissionSlot[ m_iUIMissionChkCnt ].x, (int)MonoSingleton<BM_cUI_Ingame>.Instance.arrv3MissionSlot[ m_iUIMissionChkCnt ].y, 0f, 0f ) );

                    ++m_iUIMissionChkCnt;
                    BM_SetPlayScore( 1500 );
                }
                break;
            //4 : 초코볼 폭탄 날아가는 카드    
            case 4:
                {
                    //초코볼 폭탄 날아가는 효과음
                    MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf( eSCOOKIE_CHGC_3X3, 0f );

                    // The type 4 object is reset to the origin at unit scale instead of being
                    // destroyed, so it can be used again.
                    goFly.transform.localPosition = Vector3.zero;
                    goFly.transform.localScale = Vector3.one;

                    MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetPVPSkillGauge( 0f );

                    GameObject goPvpIconEffect = MonoSingleton<BM_cUI_Ingame>.Instance.goPvpSkillIcon[ iValue ];
                    float fPosX, fPosY;
                    // Uses the portrait's world position, unlike the local positions used for the
                    // flight.
                    fPosX = MonoSingleton<BM_cUI_Ingame>.Instance.arGoPortrait[ iValue ].transform.position.x;
                    fPosY = MonoSingleton<BM_cUI_Ingame>.Instance.arGoPortrait[ iValue ].transform.position.y + 10;

                    StartCoroutine( BM_CoStartCharEf( 45, -1, 1, 0, 0, fPosX, fPosY ) );
                    m_agoPVPAttFlyAttTypeObj[ iValue - 1 ].SetActive( false );

                    // The companion effect stays until this wait ends; it is destroyed only if it
                    // still exists.
                    yield return new WaitForSeconds( fRainBowStartWaitTime );

                    if ( m_goPVPAttFlyObjEf != null )
                    {
                        Destroy( m_goPVPAttFlyObjEf );
                    }
                }
                break;
            //5 : 초코볼의 일반 블럭 폭파
            case 5:
                // iValue packs the tile: 1203 gives y (1203 / 100) % 100 = 12 and x 1203 % 100 =
                // 3.
                BM_CreateTileBlock( 7, ( iValue / 100 ) % 100, iValue % 100, SPAWNRATIO_W );
                BM_CheckVolcanoChocoAshActive( ( iValue / 100 ) % 100, iValue % 100, 1 );
                break;
            //6 : 슈거 드롭 얼음 블럭 해제 이펙트
            case 6:
                // Only mission kind 6 with a positive total counts. The per-map entry at
                // m_iIngameMapNum and the total both go down, and the total is shown in slot 0.
                if ( m_iMissionKind == 6 )
                {
                    if ( m_iMaxMissionCnt > 0 )
                    {
                        m_aiCurMissionCnt[ m_iIngameMapNum ]--;
                        MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetCountNum( 0, --m_iMaxMissionCnt );

                        StartCoroutine( BM_CoStartInGameEf( 70, null, -1, -1, (int)MonoSingleton<BM_cUI_Ingame>.Instance.arrv3MissionSlot[ m_iUIMissionChkCnt ].x, (int)MonoSingleton<BM_cUI_Ingame>.Instance.arrv3MissionSlot[ m_iUIMissionChkCnt ].y, 0f, 0f ) );

                        MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf( 5, 0f );
                    }
                }
                break;
            //7 : 슈거 드롭 아이스크림 블럭 해제 이펙트
            case 7:
                // Mission kind 7 lowers the same two counters and shows the total in the current
                // UI slot.
                if ( m_iMissionKind == 7 )
                {
                    {
                        m_aiCurMissionCnt[ m_iIngameMapNum ]--;
                        MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetCountNum( m_iUIMissionChkCnt, --m_iMaxMissionCnt );

                        StartCoroutine( BM_CoStartInGameEf( 70, null, -1, -1, (int)MonoSingleton<BM_cUI_Ingame>.Instance.arrv3MissionSlot[ m_iUIMissionChkCnt ].x, (int)MonoSingleton<BM_cUI_Ingame>.Instance.arrv3MissionSlot[ m_iUIMissionChkCnt ].y, 0f, 0f ) );

                        MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf( 5, 0f );
                    }
                }
                break;
            // 8 : 레인보우 나무 => 쿠키 이펙트
            case 8:
                {
                    // iValue packs the field kind above the tile digits: 3030512 gives kind 303, y
                    // 5 and x 12.
                    int filedkind = ( iValue / 10000 ) % 1000;
                    int direction = 1;
                    int xindex = iValue % 100;
                    int yindex = ( iValue / 100 ) % 100;

                    if ( m_acCookie[ yindex, xindex ] != null )
                    {
                        switch ( filedkind )
                        {
                            // Kinds 302 to 305 map to directions 3, 4, 1 and 2; kind 306 gives -1,
                            // meaning rainbow. Any other kind keeps direction 1.
                            case 302:
                                direction = 3;
                                break;
                            case 303:
                                direction = 4;
                                break;
                            case 304:
                                direction = 1;
                                break;
                            case 305:
                                direction = 2;
                                break;
                            case 306:
                                direction = -1;
                                break;
                        }

                        if ( direction == -1 )
                        {
                            m_acCookie[ yindex, xindex ].eChangeCookie = BM_eCookieKind.eRAINBOW;
                        }
                        else
                        {
                            BM_eCookieColor color = GetCookieColor( m_acCookie[ yindex, xindex ].eMyKind );
                            // The new kind is color + 1 + direction * m_iCookieColorCnt; for color
                            // 2, 6 colors and direction 3 that is 2 + 1 + 18 = 21.
                            m_acCookie[ yindex, xindex ].eChangeCookie = (BM_eCookieKind)( (int)color + 1 + ( direction * m_iCookieColorCnt ) );
                        }

                        // Only the change target is set here; ChangeCookie and DieCookie then act
                        // on it in that order, after the effect starts.
                        StartCoroutine( BM_CoStartInGameEf( 10, m_acCookie[ yindex, xindex ], -1, -1, 0, 0, 0f, 0f ) );

                        ChangeCookie( m_acCookie[ yindex, xindex ], -1 );
                        DieCookie( 1, m_acCookie[ yindex, xindex ] );
                    }
                    break;
                }
            // 9 : 가로블럭
            case 9:
                {
                    int xindex = iValue % 100;
                    int yindex = ( iValue / 100 ) % 100;

                    // Tries to remove block kind 6 first; if that returns false, it removes kind 8
                    // and passes the type along.
                    if ( BM_RemoveTileBlock( 6, yindex, xindex, 0 ) == false )
                        BM_RemoveTileBlock( 8, yindex, xindex, iType );
                    break;
                }
            // 10 : 세로블럭
            case 10:
                {
                    int xindex = iValue % 100;
                    int yindex = ( iValue / 100 ) % 100;

                    // Same as the horizontal case, but it tries block kind 7 first.
                    if ( BM_RemoveTileBlock( 7, yindex, xindex, 0 ) == false )
                        BM_RemoveTileBlock( 8, yindex, xindex, iType );
                    break;
                }

            default:
                break;
        }

        // Type 4 keeps goFly and leaves the mission flag alone. Type 5 clears the flag and
        // destroys goFly after 1 second, and every other type does so after 0.1 seconds.
        switch ( iType )
        {
            //4 : 초코볼 폭탄 날아가는 카드
            case 4:
                break;
            //5 : 초코볼의 일반 블럭 폭파
            case 5:
                m_bShowMission = false;
                Destroy( goFly, 1f );
                break;
            default:
                m_bShowMission = false;
                Destroy( goFly, 0.1f );
                break;
        }
    }

}
