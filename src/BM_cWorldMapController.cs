/*
 * Runs the world map scene. Awake picks a scene number from how the scene was entered. It loads
 * that scene's prefab from Resources and scans the prefab's MainThema and InnerThema children by
 * name into m_sWorldInfo, a table of stage, book and portal positions. BM_WorldSetting then
 * instantiates the prefab, shows one sub-map, places the camera and creates the portraits. Later
 * lookups search that table by stage number or object type, and bMainThema with cThemaCam names
 * the live sub-map. After a fresh stage clear, a delayed coroutine runs the camera and unlock
 * sequence, while a per-frame loop turns book clicks into a scene reload; bStopDrag gathers the
 * flags that lock input meanwhile.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// <br> Description : </br>
/// <br>	WorldMap씬의 컨트롤러입니다. </br>
/// </summary>
public class BM_cWorldMapController : MonoSingleton<BM_cWorldMapController>
{
    /// <summary>
    /// Picks the branch BM_AutoStageCameraMove runs after a clear. It is set from how the viewed
    /// stage relates to sWorldManager's inner-entry, inner-end and boss stages. Any value other
    /// than eNO_CAMMOVE makes bStopDrag refuse dragging, except while the tutorial waits on an
    /// action.
    /// </summary>
    public enum eCamMoveType
    {
        eNO_CAMMOVE = 0,
        eSTAGECLEAR,
        eBOSSCLEAR,
        eSTARTINNERSTAGE,
        eCLEARINNERSTAGE,
        eCLEARSCENE
    }
    #region [변수]
    public float fCamSpeed = 1000f;
    public bool bAutoCamera = false;

    /// <summary>
    /// Raised in Awake and by UnlockStageAnim, and lowered only through the delayed
    /// InvoResetClickWait; while it is set, bStopDrag returns true.
    /// </summary>
    public bool bClickWait = false;
    /// <summary>
    /// When this is true at the end of BM_WorldSetting, the delayed reset is not scheduled, so
    /// bClickWait stays raised and dragging stays locked.
    /// </summary>
    public bool bShowFirstTalk = false;
    
    /// <summary>
    /// The prefab asset as loaded, not an instance. SetStagePosition reads positions from it, and
    /// ThemaSetting clones it into goThemaObject.
    /// </summary>
    public GameObject m_goWldThemaObject;
    /// <summary>
    /// Filled by SetStagePosition in child order, main entries first and inner ones after. iObjType
    /// codes are 0 Book_Start, 1 Book_End, 2 Stage_, 3 SwitchThema, 4 In_Start, 5 In_End and 6
    /// SwitchThemaExit; iThemaStyle is 0 for the main map and 1 for the inner map. Unused slots
    /// keep iObjType and iStageNum at -1, so searches by a positive stage number skip them.
    /// </summary>
    public BM_sWorldmapInfo[] m_sWorldInfo = null;
    /// <summary>
    /// One entry per child of each WorldMapCharacter group on the main map. The boss-clear camera
    /// move indexes it with the value taken from sWorldManager.arriThemaCharCnt.
    /// </summary>
    public BM_sWorldmapCharInfo[] m_sWorldCharInfo = null;

    /// <summary>
    /// Collected by FindObjectsOfType in SetThemaStyle. It is null until BM_WorldSetting has run,
    /// and ResetWorldmap would throw on it before then.
    /// </summary>
    public BM_cStageSelector[] ar_cSelector = null;

    /// <summary>
    /// Scene number chosen in Awake. It selects the prefab path, the sWorldManager entry, the
    /// default camera position and whether the inner map is scanned.
    /// </summary>
    public int iThemaObjectNum = 0;
    
    /// <summary>
    /// Stage ranges of the current scene: theme start and end, inner entry, start and end, the
    /// resume stage and the boss stages. ViewStageNum clamps to these, and most camera choices
    /// compare against them.
    /// </summary>
    public BM_sWorldManager sWorldManager;
    public BM_cIngameTalk cTalk = null;

    public eCamMoveType eCamAutoMoveType = eCamMoveType.eNO_CAMMOVE;

    /// <summary>
    /// Filled in ThemaSetting from the third child of each sub-map in the instance.
    /// InitWorldmapChar resets the list that matches the live sub-map. Both lists are only appended
    /// to and are never cleared.
    /// </summary>
    public List<GameObject> lGoMainChar = new List<GameObject>();
    public List<GameObject> lGoInnerChar = new List<GameObject>();

    //월드맵생성 오브젝트
    public GameObject goThemaObject = null;
    /// <summary>
    /// MainThema and InnerThema of the instantiated prefab. SetOnOffThema keeps exactly one of them
    /// active, matching bMainThema.
    /// </summary>
    Transform trMain = null;
    Transform trInner = null;

    /// <summary>
    /// The BM_cWorldCamera on the live sub-map's Main Camera child. Every switch of bMainThema must
    /// reassign it, because camera positions and drag state are read from it.
    /// </summary>
    public BM_cWorldCamera cThemaCam = null;

    //메인테마인지
    public bool bMainThema = false;

    /// <summary>
    /// Holds every portrait the scene created: the player's own (bMyID true) and each friend's.
    /// RenewUserPortrait swaps textures through it, and ClearUserPortrait destroys its objects.
    /// </summary>
    public Dictionary<BM_sWldFbPortraitInfo, GameObject> dictGoUserFaces = new Dictionary<BM_sWldFbPortraitInfo, GameObject>();

    //테마클리어연출
    public bool bClearShow = false;

    //메인테마 카메라뷰인덱스
    int iCameraViewIndex = 0;

    //현재까지 클리어한 테마보스스테이지의 갯수
    public int m_iClearThemaIndex = 0;

    //포트레잇
    public GameObject goUserPortraitPrefab = null;
    /// <summary>
    /// The player's own portrait. BM_SetPortrait creates it at most once, and the automatic camera
    /// sequence moves and reparents it.
    /// </summary>
    GameObject goUserPortrait = null;
    /// <summary>
    /// Frame sprite names; index 3 is used for the player's portrait and index 2 for friends.
    /// </summary>
    public string[] ar_strPortraitSprName = null;
    
    //뷰 업데이트
    public bool bAutoAdView = false;

    /// <summary>
    /// Raised while the automatic page turn plays, so that bStopDrag locks dragging.
    /// </summary>
    bool bMovenextSceneShow = false;
    /// <summary>
    /// Raised by the minimap move and by an accepted book click. It blocks dragging through
    /// bStopDrag and blocks further book clicks, and after a click it stays set while the loading
    /// scene starts.
    /// </summary>
    bool bMoveThema = false;

    /// <summary>
    /// The click loop started in Awake, kept so it can be stopped before the automatic page turn.
    /// </summary>
    IEnumerator m_ieMoveThemaRoutine = null;

    #endregion

    #region [함수]

    /// <summary>
    /// 파괴
    /// </summary>
    public void OnDestroy()
    {
        // Portraits are destroyed first because BM_SetPortrait parents them under the instance,
        // which is destroyed next.
        ClearUserPortrait();

        DestroyImmediate(goThemaObject);

        m_sWorldInfo = null;
        m_sWorldCharInfo = null;
        goThemaObject = null;
    }

    /// <summary>
    /// 초기화 함수
    /// </summary>
    private void Awake()
    {
        MonoSingleton<BM_cAppController>.Instance.strSceneName = "0_World_Map";

        /* 월드맵스테이지위치정보불러오기 */
        m_sWorldInfo = new BM_sWorldmapInfo[128];
        // Twenty slots for map characters. SetStagePosition writes one per WorldMapCharacter child
        // and would throw IndexOutOfRangeException past twenty, as it would past 128 table entries
        // above.
        m_sWorldCharInfo = new BM_sWorldmapCharInfo[20];

        // Locks dragging until BM_WorldSetting schedules InvoResetClickWait.
        bClickWait = true;

        ar_strPortraitSprName = new string[] { "UI_Portrait_Top02", "UI_Portrait_Top03", "UI_Portrait_Top04", "UI_Portrait_Top05" };

        // The entry path picks the scene number. Returning from play uses the scene of the
        // selected stage. Lobby, PVP and no-move entries use the scene of the next unplayed stage
        // (iProgressStageNum + 1) and refresh iThemaIdx. Scene turns, theme clears and minimap
        // moves reuse iWldSceneNum as it was set before the reload, as the page-turn loop below
        // does.
        switch (MonoSingleton<BM_cSceneController>.Instance.eWorldmapType)
        {
            //인게임에서 스테이지성공시
            case BM_cSceneController.eWorldMapSetType.eINGAME:
                // The chained assignment stores one scene number in both iWldSceneNum and
                // iThemaObjectNum.
                MonoSingleton<BM_cAppController>.Instance.iWldSceneNum =
                    iThemaObjectNum = MonoSingleton<BM_cAppController>.Instance.BM_GetSceneNumFStage(MonoSingleton<BM_cAppController>.Instance.iSelStageNum);

                break;
            //로비에서 플레이ㄹ할때 or 트로피버튼누를때
            case BM_cSceneController.eWorldMapSetType.eWORLDMOVE_NONE:
            case BM_cSceneController.eWorldMapSetType.eLOBBY:
            case BM_cSceneController.eWorldMapSetType.ePVP:
                MonoSingleton<BM_cAppController>.Instance.iWldSceneNum =
                    iThemaObjectNum = MonoSingleton<BM_cAppController>.Instance.BM_GetSceneNumFStage(MonoSingleton<BM_cAppController>.Instance.iProgressStageNum + 1);
                MonoSingleton<BM_cSceneController>.Instance.iThemaIdx = MonoSingleton<BM_cAppController>.Instance.BM_GetThemeNumFStage(MonoSingleton<BM_cAppController>.Instance.iSelStageNum);

                break;
            //씬이동
            case BM_cSceneController.eWorldMapSetType.eSceneBackward:
            case BM_cSceneController.eWorldMapSetType.eSceneForward:
            //메인씬에서 이동
            case BM_cSceneController.eWorldMapSetType.eTHEMACLEAR:
            case BM_cSceneController.eWorldMapSetType.eMINIMAPMOVE:
                iThemaObjectNum = MonoSingleton<BM_cAppController>.Instance.iWldSceneNum;
                break;
            default:
                MonoSingleton<BM_cAppController>.Instance.iWldSceneNum =
                    iThemaObjectNum = MonoSingleton<BM_cAppController>.Instance.BM_GetSceneNumFStage(MonoSingleton<BM_cAppController>.Instance.iSelStageNum);
                break;
        }

        goThemaObject = null;

        trMain = null;
        trInner = null;

        // Must run before sWorldManager is read and before BM_WorldSetting, because it loads the
        // prefab and fills m_sWorldInfo, which everything later searches.
        BM_cWorldMapController_LoadData();

        //월드맵생성인덱스는 씬기반으로 정하므로 씬인덱스로 접근한다.
        sWorldManager = MonoSingleton<BM_cAppController>.Instance.m_sWorldManager[iThemaObjectNum];

        cTalk = MonoSingleton<BM_cUIController>.Instance.transform.FindChild("Popup/Popup_Talk").GetComponent<BM_cIngameTalk>();
        //튜토리얼PVP후에 다시 인게임으로 돌아왔을때 월드맵은 정상표기되도록 함
        if (MonoSingleton<BM_cAppController>.Instance.m_bTutorialPvpInGame)
        {
            // This override comes after the scene number was chosen, so it only affects later
            // reads of eWorldmapType, such as ViewStageNum and the portrait placement.
            MonoSingleton<BM_cSceneController>.Instance.eWorldmapType = BM_cSceneController.eWorldMapSetType.eINGAME;
        }
        AndroidManager.GetInstance().CallJavaFunc("LogAndroid", "BM_WorldSetting");
        // Relies on sWorldManager and iThemaObjectNum being assigned above.
        BM_WorldSetting();

        // Starts the loop that watches for book clicks and page turns. It runs until the automatic
        // page turn stops it.
        m_ieMoveThemaRoutine = BM_MoveThemaRoutine();
        StartCoroutine(m_ieMoveThemaRoutine);

        //전면광고
        if (MonoSingleton<BM_cAppController>.Instance.is_clear_nowstage == true)
	    {            
		    //전면광고
		    MonoSingleton<GoogleAdmob>.Instance.GoogleAdmob_ShowinterstitialAdv();
	    }
    }

    /// <summary>  
    /// 월드맵을 원하는 정보로 불러옴
    /// </summary>
    public void ResetWorldmap()
    {
        for (int i = 0; i < ar_cSelector.Length; i++)
        {
            ar_cSelector[i].InitBottleSetting();
        }
    }

    /// <summary>
    /// 생성된 포트레잇을 초기화함.
    /// </summary>
    public void ClearUserPortrait()
    {
        // Destroys every portrait object from back to front, then empties the dictionary. The loop
        // never changes the dictionary, so each ToList call returns entries in the same order.
        for (int i = (dictGoUserFaces.ToList().Count - 1); i >= 0; --i)
        {
            DestroyImmediate(dictGoUserFaces.ToList()[i].Value);
        }

        dictGoUserFaces.Clear();
    }

    /// <summary>
    /// 페이스북초상화 갱신함수
    /// </summary>
    /// <param name="iFriendIndex">iFriendIndex. 페이스북프렌드리스트에 접근할 인덱스(-1은 로컬) </param>
    public void RenewUserPortrait(int iFriendIndex)
    {
        // Works on a snapshot of the entries, and only the first matching entry gets the new
        // texture. An index of -1 refreshes the entry marked bMyID with the user's own face. Any
        // other index matches m_iFriendIndex and reads that friend's image from lFBFriendList, so
        // the index must be valid there.
        List<KeyValuePair<BM_sWldFbPortraitInfo, GameObject> > listGoUserFaces = dictGoUserFaces.ToList();
        //-1은 로컬에서 pass
        if (iFriendIndex == -1)
        {
            for (int i = 0; i < listGoUserFaces.Count; i++)
            {
                if (listGoUserFaces[i].Key.bMyID)
                {
                    // GetChild(0).GetChild(0) is the face UITexture under the frame, the same path
                    // BM_SetPortrait fills.
                    listGoUserFaces[i].Value.transform.GetChild(0).GetChild(0).GetComponent<UITexture>().mainTexture
                        = MonoSingleton<BM_cAppController>.Instance.sUserInfo.texFbUserFace;

                    break;
                }
            }
        }
        else
        {
            for (int i = 0; i< listGoUserFaces.Count; i++)
            {
                if (listGoUserFaces[i].Key.m_iFriendIndex.Equals(iFriendIndex))
                {
                    listGoUserFaces[i].Value.transform.GetChild(0).GetChild(0).GetComponent<UITexture>().mainTexture
                        = MonoSingleton<BM_cAppController>.Instance.lFBFriendList[iFriendIndex].texFbUserImg;

                    break;
                }
            }
        }
    }
    /// <summary>
	/// 월드맵을 원하는 정보로 불러옴
	/// </summary>
    private void BM_cWorldMapController_LoadData()
    {
        string strPath = string.Empty;

        // Scenes 1 and 4 share a prefab, as do 2 and 5; scene 6 has its own; 0, 3 and any other
        // value fall to Thema_0003.
        switch (iThemaObjectNum)
        {
            case 0: 
            default:
                strPath = "ThemaScene/Thema_0003";
                break;
            case 1:
            case 4:
                strPath = "ThemaScene/Thema_0006";
                break;
            case 2:
            case 5:
                strPath = "ThemaScene/Thema_0008";
                break;
            case 6:
                strPath = "ThemaScene/Thema_0009";
                break;
        }

        // Resources.Load returns null for a missing path, and SetStagePosition would then fail on
        // its first FindChild.
        m_goWldThemaObject = Resources.Load<GameObject>(strPath);

        SetStagePosition();
    }


    /// <summary>
    /// Called by name through Invoke from BM_WorldSetting and UnlockStageAnim, so renaming it
    /// silently breaks the delayed unlock.
    /// </summary>
    void InvoResetClickWait()
    {
        bClickWait = false;
        bShowFirstTalk = false;
    }
    /// <summary>
    /// 드래그 멈출지 판별하는 함수
    /// </summary>
    /// <returns></returns>
    public bool bStopDrag()
    {
        // The checks run in order and the first hit decides. During an automatic camera move, only
        // the tutorial waiting on an action may drag. Network waits, open heart or message boxes,
        // the page turn, an inner-theme click and a minimap or book move all lock dragging.
        if (bShowFirstTalk || bClickWait)
        {
            return true;
        }

        if (eCamAutoMoveType != eCamMoveType.eNO_CAMMOVE)
        {
            if (MonoSingleton<BM_cAppController>.Instance.m_bTutorial && MonoSingleton<BM_cSceneController>.Instance.bWaitAct) //튜토리얼에서 드래그 가능
            {
                return false;
            }
            return true;
        }

        if (MonoSingleton<BM_cNetwork>.Instance.bWaitResponse)
        {
            return true;
        }

        if (MonoSingleton<BM_cAppController>.Instance.bOpenHeartBuyBox)
        {
            return true;
        }

        if (MonoSingleton<BM_cAppController>.Instance.bOpenMsgBox)
        {
            return true;
        }

        if (bMovenextSceneShow)
        {
            return true;
        }

        if (BM_cInnerThema.bClicked)
        {
            return true;
        }

        if (bMoveThema)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 프리플레이상태인가
    /// </summary>
    public bool IsFreePlay
    {
        get
        {
            return MonoSingleton<BM_cAppController>.Instance.m_bFreePlay;
        }
    }

    /// <summary>
    /// 해당 스테이지넘버는 메인씬인가
    /// </summary>
    /// <param name="iInputStageNum">입력함수</param>
    /// <returns>메인씬인가</returns>
    public bool MainThemaByStage(int iInputStageNum)
    {
        bool bReturn = false;

        // Returns the result for the first entry whose stage number matches: style 0 gives true,
        // style 1 gives false, and no match gives false. An input of -1 matches the first book or
        // portal entry, because those entries store -1 as their stage number.
        for (int i = 0; i < m_sWorldInfo.Length; i++) 
        {
            if (iInputStageNum.Equals(m_sWorldInfo[i].iStageNum))
            {
                switch (m_sWorldInfo[i].iThemaStyle)
                {
                    case 0:
                        bReturn = true;
                        break;
                    case 1:
                        bReturn = false;
                        break;
                }

                break;
            }
        }

        return bReturn;
    }


    /// <summary>
    /// 현재 테마의 기본 시작 카메라포지션
    /// </summary>
    Vector3 BM_DefaultCamPos
    {
        get
        {
            Vector3 v3Default = Vector3.zero;

            // Depends on the scene and on the live sub-map, and scenes other than 0 and 1 share
            // case 2. Every value has x at 0, so InitCameraSetting takes its x from a table entry
            // and keeps y and z from here.
            switch (iThemaObjectNum)
            {
                //첫번째
                case 0:
                    switch (bMainThema)
                    {
                        case false:
                            v3Default = new Vector3(0f, 545f, -17344f);
                            break;
                        case true:
                            v3Default = new Vector3(0f, -514.235f, -14317.16f);
                            break;
                    }
                    break;
                //두번째
                case 1:
                    switch (bMainThema)
                    {
                        case false:
                            v3Default = new Vector3(0f, -452f, -11471f);
                            break;
                        case true:
                            v3Default = new Vector3(0f, -452.2282f, -11471.73f);
                            break;
                    }
                    break;
                //세번째
                case 2:
                default:
                    switch (bMainThema)
                    {
                        case false:
                            v3Default = new Vector3(0f, 545f, -17344f);
                            break;
                        case true:
                            v3Default = new Vector3(0f, -452.2282f, -11471.73f);
                            break;
                    }
                    break;
            }

            return v3Default;
        }
    }

    /// <summary>
    /// 스테이지의 포지션을 보드로부터 받아온다.
    /// </summary>
    public void SetStagePosition()
    {
        // iUIIndex runs on from the main pass into the inner pass. iObjectIndex counts map
        // characters, which only the main pass records.
        int iUIIndex = 0;
        int iObjectIndex = 0;

        #region [맵데이터 초기화]
        
        // Only type and stage number are reset here; iThemaStyle and positions in unused slots
        // keep their earlier values.
        for (int a = 0; a < m_sWorldInfo.Length; a++)
        {
            m_sWorldInfo[a].iObjType = -1;
            m_sWorldInfo[a].iStageNum = -1;
        }

        #endregion

        // Reads from the loaded asset, not from an instance.
        Transform TemMain = m_goWldThemaObject.transform.FindChild("MainThema");
        Transform TemInner = m_goWldThemaObject.transform.FindChild("InnerThema");

   
        // For scene 2, the lock clouds show from iThemaIdx 14 upward and are hidden below it. This
        // edits the loaded prefab, and ThemaSetting later clones that prefab, so the instance
        // starts with the state set here.
        if (iThemaObjectNum == 2)
        {
            if (MonoSingleton<BM_cSceneController>.Instance.iThemaIdx < 14)
            {
                TemMain.transform.FindChild("ThemaObject").gameObject.transform.FindChild("Lock_Clouds").gameObject.SetActive(false);

            }
            else
            {
                TemMain.transform.FindChild("ThemaObject").gameObject.transform.FindChild("Lock_Clouds").gameObject.SetActive(true);

            }
        }
        

        if (TemMain.Equals(null) || TemInner.Equals(null))
        {
            if (!iThemaObjectNum.Equals(3) || !TemInner.Equals(null))
            {
                throw new NullReferenceException("테마 오브젝트를 찾을 수 없습니다.");
            }
        }

        #region [맵배치 정보 확인 및 스테이지넘버 지정]

        //메인 맵 스테이지정보 구하기
        for (int i = 0; i < TemMain.childCount; i++)
        {
            // Names are matched with Contains in the order below, so a name that fits several
            // patterns takes the first matching branch.
            string strName = TemMain.GetChild(i).name;

            //이 문자열을들어가있으면 판넬을 출력시키지 않는다.
            if (strName.Contains("Main Camera") || strName.Contains("ThemaObject")) continue;

            //캐릭터 찾아
            if (strName.Contains("WorldMapCharacter"))
            {
                // Each child of a character group becomes one m_sWorldCharInfo entry, holding its
                // local position and the BM_cAnimCharacter under its AnimObject child.
                Transform sCharacter = TemMain.GetChild(i);

                for (int j = 0; j < sCharacter.childCount; j++)
                {
                    m_sWorldCharInfo[iObjectIndex].v3CharPos = sCharacter.GetChild(j).localPosition;
                    m_sWorldCharInfo[iObjectIndex].cWorldmapCharAnim = sCharacter.GetChild(j).FindChild("AnimObject").GetComponent<BM_cAnimCharacter>();

                    iObjectIndex++;
                }

                continue;
            }

            //포탈시작
            if (strName.Contains("Book_Start"))
            {
                m_sWorldInfo[iUIIndex].iObjType = 0;
                m_sWorldInfo[iUIIndex].iThemaStyle = 0;
                m_sWorldInfo[iUIIndex].iStageNum = -1;
                m_sWorldInfo[iUIIndex].v3Local = TemMain.GetChild(i).localPosition;

                iUIIndex++;
            }
            //포탈끝
            else if (strName.Contains("Book_End"))
            {
                m_sWorldInfo[iUIIndex].iObjType = 1;
                m_sWorldInfo[iUIIndex].iThemaStyle = 0;
                m_sWorldInfo[iUIIndex].iStageNum = -1;
                m_sWorldInfo[iUIIndex].v3Local = TemMain.GetChild(i).localPosition;

                iUIIndex++;
            }
            //인테마로들어가는책
            else if(strName.Contains("SwitchThema"))
            {
                // Only the exact name SwitchThemaExit counts as an exit here, while the inner pass
                // below accepts any name containing it. Other SwitchThema names become type 3.
                if (strName.Equals("SwitchThemaExit"))
                {
                    m_sWorldInfo[iUIIndex].iObjType = 6;
                    m_sWorldInfo[iUIIndex].iThemaStyle = 0;
                    m_sWorldInfo[iUIIndex].iStageNum = -1;
                    m_sWorldInfo[iUIIndex].v3Local = TemMain.GetChild(i).localPosition;

                    iUIIndex++;
                }
                else
                {
                    m_sWorldInfo[iUIIndex].iObjType = 3;
                    m_sWorldInfo[iUIIndex].iThemaStyle = 0;
                    m_sWorldInfo[iUIIndex].iStageNum = -1;
                    m_sWorldInfo[iUIIndex].v3Local = TemMain.GetChild(i).localPosition;

                    iUIIndex++;
                }
            }
            //인테마 시작
            else if (strName.Contains("In_Start"))
            {
                m_sWorldInfo[iUIIndex].iObjType = 4;
                m_sWorldInfo[iUIIndex].iThemaStyle = 0;
                m_sWorldInfo[iUIIndex].iStageNum = -1;
                m_sWorldInfo[iUIIndex].v3Local = TemMain.GetChild(i).localPosition;

                iUIIndex++;
            }
            //인테마 끝
            else if (strName.Contains("In_End"))
            {
                m_sWorldInfo[iUIIndex].iObjType = 5;
                m_sWorldInfo[iUIIndex].iThemaStyle = 0;
                m_sWorldInfo[iUIIndex].iStageNum = -1;
                m_sWorldInfo[iUIIndex].v3Local = TemMain.GetChild(i).localPosition;

                iUIIndex++;
            }
            //스테이지배치
            else if (strName.Contains("Stage_"))
            {
                m_sWorldInfo[iUIIndex].iObjType = 2;
                m_sWorldInfo[iUIIndex].iThemaStyle = 0;
                // Remove(0, 6) strips the first six characters, the length of Stage_, so Stage_12
                // parses as 12. A name where Stage_ is not the prefix, or that has trailing text,
                // leaves a non-number, and int.Parse throws FormatException.
                m_sWorldInfo[iUIIndex].iStageNum = int.Parse(strName.Remove(0, 6));
                m_sWorldInfo[iUIIndex].v3Local = TemMain.GetChild(i).localPosition;

                iUIIndex++;
            }
            else continue; 
        }

        // The inner map is scanned only when the scene number mod 3 is 0 or 1. Scenes 0, 1, 3, 4
        // and 6 pass; scenes 2 and 5 skip, so their tables hold main entries only.
        if (iThemaObjectNum % 3 < 2)
        {
            for (int i = 0; i < TemInner.childCount; i++)
            {
                // Unlike the main pass, character groups are skipped here, so m_sWorldCharInfo
                // covers only the main map.
                string strName = TemInner.GetChild(i).name;

                //이 문자열을들어가있으면 판넬을 출력시키지 않는다.
                if (strName.Contains("Main Camera") || strName.Contains("ThemaObject") || strName.Contains("WorldMapCharacter")) continue;


                //포탈시작
                if (strName.Contains("Book_Start"))
                {
                    m_sWorldInfo[iUIIndex].iObjType = 0;
                    m_sWorldInfo[iUIIndex].iThemaStyle = 1;
                    m_sWorldInfo[iUIIndex].iStageNum = -1;
                    m_sWorldInfo[iUIIndex].v3Local = TemInner.GetChild(i).localPosition;
                    iUIIndex++;
                }
                //포탈끝
                else if (strName.Contains("Book_End"))
                {
                    m_sWorldInfo[iUIIndex].iObjType = 1;
                    m_sWorldInfo[iUIIndex].iThemaStyle = 1;
                    m_sWorldInfo[iUIIndex].iStageNum = -1;
                    m_sWorldInfo[iUIIndex].v3Local = TemInner.GetChild(i).localPosition;
                    iUIIndex++;
                }
                //인테마로들어가는책
                else if (strName.Contains("SwitchThema"))
                {
                    if (strName.Contains("SwitchThemaExit"))
                    {
                        m_sWorldInfo[iUIIndex].iObjType = 6;
                        m_sWorldInfo[iUIIndex].iThemaStyle = 1;
                        m_sWorldInfo[iUIIndex].iStageNum = -1;
                        m_sWorldInfo[iUIIndex].v3Local = TemInner.GetChild(i).localPosition;
                        iUIIndex++;
                    }
                    else
                    {
                        m_sWorldInfo[iUIIndex].iObjType = 3;
                        m_sWorldInfo[iUIIndex].iThemaStyle = 1;
                        m_sWorldInfo[iUIIndex].iStageNum = -1;
                        m_sWorldInfo[iUIIndex].v3Local = TemInner.GetChild(i).localPosition;
                        iUIIndex++;
                    }
                }
                //인테마 시작
                else if (strName.Contains("In_Start"))
                {
                    m_sWorldInfo[iUIIndex].iObjType = 4;
                    m_sWorldInfo[iUIIndex].iThemaStyle = 1;
                    m_sWorldInfo[iUIIndex].iStageNum = -1;
                    m_sWorldInfo[iUIIndex].v3Local = TemInner.GetChild(i).localPosition;
                    iUIIndex++;
                }
                //인테마 끝
                else if (strName.Contains("In_End"))
                {
                    m_sWorldInfo[iUIIndex].iObjType = 5;
                    m_sWorldInfo[iUIIndex].iThemaStyle = 1;
                    m_sWorldInfo[iUIIndex].iStageNum = -1;
                    m_sWorldInfo[iUIIndex].v3Local = TemInner.GetChild(i).localPosition;
                    iUIIndex++;
                }
                //스테이지배치
                else if (strName.Contains("Stage_"))
                {
                    m_sWorldInfo[iUIIndex].iObjType = 2;
                    m_sWorldInfo[iUIIndex].iThemaStyle = 1;
                    m_sWorldInfo[iUIIndex].iStageNum = int.Parse(strName.Remove(0, 6));
                    m_sWorldInfo[iUIIndex].v3Local = TemInner.GetChild(i).localPosition;
                    iUIIndex++;
                }
                else continue;
            }
        }
        #endregion
    }
    

    /// <summary>
    /// 월드맵의 기본셋팅 함수
    /// </summary>
    private void BM_WorldSetting()
    {
        /* 테마 셋팅 함수 */
        ThemaSetting();

        /* 포지션에 따른 세팅 */
        SetThemaStyle();

        // The order matters. ThemaSetting creates the instance along with trMain and trInner.
        // SetThemaStyle picks the sub-map, iCameraViewIndex and cThemaCam. Only after both can
        // InitCameraSetting place the camera.
        InitCameraSetting();

        /* 포트레잇 셋팅 */
        BM_SetPortrait();

        //페이스북 초상화 셋팅
        if (MonoSingleton<BM_cAppController>.Instance.m_bFacebookLogin)
        {
            // Friend portraits are placed only after a Facebook login. The player's own
            // friend-list entry is skipped because the call above already placed the own portrait.
            for (int i = 0; i < MonoSingleton<BM_cAppController>.Instance.lFBFriendList.Count; ++i)
            {
                //내계정은 제외
                if (MonoSingleton<BM_cAppController>.Instance.lFBFriendList[i].bMyAccount)
                {
                    continue;
                }

                BM_SetPortrait(false, i);
            }
        }

        //스테이지클리어없이튜토리얼모드가 종료되면, 스테이지 otherview는 절대로 열어줄 수 없다.
        if (!MonoSingleton<BM_cAppController>.Instance.bClearNewStage)
        {
            // Without a fresh clear, the next-stage window must stay closed, so the flag is
            // dropped here before the automatic sequence could read it.
            MonoSingleton<BM_cAppController>.Instance.bOpenNextStageView = false;
        }

        if (MonoSingleton<BM_cAppController>.Instance.bClearNewStage || MonoSingleton<BM_cAppController>.Instance.m_bTutorialPvpInGame)
        {
            // Invoked by name 0.1 s later, after the rest of this setup; InvokeCamWork then starts
            // BM_AutoStageCameraMove.
            Invoke("InvokeCamWork", 0.1f);
        }

        // The review prompt appears only while iReviewLink is 0 and the selected stage is one of
        // the listed ones.
        if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.iReviewLink == 0)
        {
            switch (MonoSingleton<BM_cAppController>.Instance.iSelStageNum)
            {
                //15, 28, 49, 59 스테이지 도달 시 리뷰 요청
                case 15:
                case 28:
                case 49:
                case 59:
                    // On confirm, the delegate sets iReviewLink to 1 and saves before opening the
                    // store link, so the prompt does not return on later visits.
                    MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(182, 179, null, BM_eMsgboxType.eMSG_OKNO, null,
                        delegate()
                        {
                            MonoSingleton<BM_cAppController>.Instance.sUserInfo.iReviewLink = 1;
                            MonoSingleton<BM_cAppController>.Instance.BM_cSaveData("cmn1");
                            MonoSingleton<BM_cAppController>.Instance.BM_LinkStoreUrl();
                        });
                    break;

            }
        }

        // In the normal case, dragging unlocks 0.2 s after setup.
        if (!bShowFirstTalk)
        {
            Invoke("InvoResetClickWait", 0.2f);
        }
    }

    /// <summary>
    /// 테마 셋팅 함수
    /// </summary>
    private void ThemaSetting()
    {
        // The scene's working copy of the prefab; trMain, trInner and all portraits live under it.
        goThemaObject = Instantiate(m_goWldThemaObject) as GameObject;

        m_iClearThemaIndex = 0;
        // m_iClearThemaIndex counts the boss stages lying below the stage one under the view
        // stage. For example, boss stages 40, 80 and 120 with ViewStageNum 82 give 81 > 40 and 81
        // > 80, so the count is 2.
        int iViewIndex = ViewStageNum;

        for (int a = 0; a < sWorldManager.arriThemaBossStage.Length; a++)
        {
            if (iViewIndex - 1 > sWorldManager.arriThemaBossStage[a])
            {
                m_iClearThemaIndex++;
            }
        }

        trMain = goThemaObject.transform.FindChild("MainThema");
        // GetChild(2) depends on the character group being the third child of each sub-map in the
        // prefab.
        Transform tempCharPack = trMain.GetChild(2);
        for (int i = 0; i < tempCharPack.childCount; i++)
        {
            lGoMainChar.Add(tempCharPack.GetChild(i).gameObject);
        }

        trInner = goThemaObject.transform.FindChild("InnerThema");
        tempCharPack = trInner.GetChild(2);
        for (int i = 0; i < tempCharPack.childCount; i++)
        {
            lGoInnerChar.Add(tempCharPack.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// 월드맵 캐릭터(맵에 찍힌 캐릭터)를 초기화함
    /// </summary>
    void InitWorldmapChar()
    {
        // Resets only the characters of the live sub-map, so it must follow any change of
        // bMainThema.
        if (bMainThema)
        {
            for (int i = 0; i < lGoMainChar.Count; i++)
            {
                lGoMainChar[i].transform.FindChild("AnimObject").GetComponent<BM_cAnimCharacter>().InitWldCharState();
            }
        }
        else
        {
            for (int i = 0; i < lGoInnerChar.Count; i++)
            {
                lGoInnerChar[i].transform.FindChild("AnimObject").GetComponent<BM_cAnimCharacter>().InitWldCharState();
            }
        }
    }

    /// <summary>
    /// Invoked by name from BM_WorldSetting.
    /// </summary>
    void InvokeCamWork()
    {
        StartCoroutine(BM_AutoStageCameraMove());
    }

    //bMoveThema bool 값을 통한 미니맵은 메인씬에서만 가능
    //InitWorldmapChar 통해 캐릭터 초기화
    //카메라 만들어진 함수 재사용하여 자연스럽게 이동하도록 해줌
    public void MinimapCamWork() 
    {
        // Finds the table entry of the remembered minimap stage and moves the camera there with a
        // fixed 0.5 s trip and 0.5 s stay. bMoveThema stays set until FinishMinimap runs after
        // both.
        Vector3 v3TargetPos = Vector3.zero;
        float fTripTime = 0.5f;
        float fStayTime = 0.5f;
        bMoveThema = true;
        //미니맵 선택시 하나의 테마에 스테이지 수는 160
        for (int i = 0; i < m_sWorldInfo.Length; i++)
		{
			// iThemaIdx / 8 * 160 uses integer division: indexes 0 to 7 subtract 0, and 8 to 15
			// subtract 160. So remembered stage 175 with iThemaIdx 9 looks for stage 15. Without a
			// break the last match wins, and with no match the camera heads for the zero vector.
			if(m_sWorldInfo[i].iStageNum == (MonoSingleton<BM_cSceneController>.Instance.iRememberMinimapStage-(MonoSingleton<BM_cSceneController>.Instance.iThemaIdx / 8 * 320/2)))
			{
				v3TargetPos = m_sWorldInfo[i].v3Local;
			}
		}
        StartCoroutine(cThemaCam.CameraAutoMove(v3TargetPos, fTripTime, false, fStayTime, true, 2, 0,0,false));
        // Invoked by name, with a delay equal to the trip time plus the stay time.
        Invoke("FinishMinimap", fTripTime + fStayTime);
    }

    void FinishMinimap()
    {
        bMoveThema = false;
    }

    private void SetThemaStyle()
    {
        // Finds the table entry that decides the sub-map and the camera index. After a theme
        // clear, the main map is forced and the entry of the theme's first stage is chosen.
        // Otherwise, the entry matching ViewStageNum sets bMainThema from its style. With no
        // match, bMainThema and iCameraViewIndex keep their previous values.
        int iViewIndex = ViewStageNum;

        for (int i = 0; i < m_sWorldInfo.Length; i++)
        {
            if (MonoSingleton<BM_cSceneController>.Instance.eWorldmapType == BM_cSceneController.eWorldMapSetType.eTHEMACLEAR)
            {
                bMainThema = true;

                if (m_sWorldInfo[i].iStageNum == sWorldManager.iThmStartStageNum + 1)
                {
                    iCameraViewIndex = i;
                    break;
                }
            }
            else
            {
                if (iViewIndex.Equals(m_sWorldInfo[i].iStageNum))
                {
                    switch (m_sWorldInfo[i].iThemaStyle)
                    {
                        case 0:
                            bMainThema = true;
                            break;
                        case 1:
                            bMainThema = false;
                            break;
                    }

                    iCameraViewIndex = i;
                    break;
                }
            }
        }

        // cThemaCam must follow bMainThema before SetCamPosition and InitCameraSetting use it.
        cThemaCam = bMainThema ? trMain.FindChild("Main Camera").GetComponent<BM_cWorldCamera>() : trInner.FindChild("Main Camera").GetComponent<BM_cWorldCamera>();
        cThemaCam.SetCamPosition(iCameraViewIndex);

        InitWorldmapChar();

        SetOnOffThema();

        // FindObjectsOfType returns only active objects, so this runs after SetOnOffThema to
        // collect the selectors of the shown sub-map.
        ar_cSelector = FindObjectsOfType<BM_cStageSelector>();

        // When more stars were earned without a new clear and outside tutorial PVP, the selector
        // at the view stage replays its clear animation, starting from iSaveBeforePlayStar.
        if (MonoSingleton<BM_cAppController>.Instance.m_FnbGetMoreStar
            && MonoSingleton<BM_cAppController>.Instance.bClearNewStage == false
            && MonoSingleton<BM_cAppController>.Instance.m_bTutorialPvpInGame == false)
        {
            //새스테이지가 획득한 경우
            iViewIndex = ViewStageNum;

            for (int j = 0; j < ar_cSelector.Length; j++)
            {
                if (iViewIndex.Equals(ar_cSelector[j].iStageNum))
                {
                    StartCoroutine(ar_cSelector[j].BM_PlayClearAnim(MonoSingleton<BM_cAppController>.Instance.iSaveBeforePlayStar));
                }
            }
        }
    }

    /// <summary>
    /// Locks input and raises the selectors' clear-show flag. With a callback, it waits fInvokeTime
    /// and then calls the callback; without one it does not wait at all, so UnlockStageAnim(1f,
    /// null) finishes in the same frame. bPlayClearShow drops at the end, and bClickWait drops 0.4
    /// s later.
    /// </summary>
    IEnumerator UnlockStageAnim(float fInvokeTime = 0, AnimationCallback pCallback = null)
    {
        bClickWait = true;
        BM_cStageSelector.bPlayClearShow = true;

        if (pCallback != null)
        {
            yield return new WaitForSeconds(fInvokeTime);

            pCallback.Invoke();
        }

        Invoke("InvoResetClickWait", 0.4f);

        BM_cStageSelector.bPlayClearShow = false;
    }

    /// <summary>
    /// 스테이지에 해당하는위치에 별가루파티클을 찍는다.
    /// </summary>
    /// <param name="iStageNum">스테이지넘버</param>
    public void CreateStageIconParticle(int iStageNum)
    {
        Vector3 v3Local = Vector3.zero;
        Transform trParent = null;

        // The first table entry with the stage number gives the parent sub-map and the local
        // position. With no match, trParent stays null and the position stays zero. The particle
        // is raised 100 units on z.
        for (int i = 0; i < m_sWorldInfo.Length; i++)
        {
            if (m_sWorldInfo[i].iStageNum.Equals(iStageNum))
            {
                if (m_sWorldInfo[i].iThemaStyle == 0) trParent = trMain;
                else trParent = trInner;

                v3Local = m_sWorldInfo[i].v3Local;

                break;
            }
        }

        StartCoroutine(MonoSingleton<BM_cAppController>.Instance.BM_CreateUIParticle(17, trParent, v3Local.x, v3Local.y, v3Local.z + 100, 100, 3f));
    }
    #endregion

    #region Properties
    /// <summary>
    /// 현재 유저가 봐야하는 스테이지임(맨뒤의 스테이지를 반환함)
    /// </summary>
    public int ViewStageNum
    {
        // The stage the camera and portrait should centre on. It is computed from the entry path,
        // then shifted and clamped into the current scene's range. Modes without a case start at
        // 1.
        get
        {
            int iReturnStage = 1;

            switch (MonoSingleton<BM_cSceneController>.Instance.eWorldmapType)
            {
                case BM_cSceneController.eWorldMapSetType.eMINIMAPMOVE:
                    iReturnStage = MonoSingleton<BM_cSceneController>.Instance.iRememberMinimapStage;
                    break;
                //로비에서 세팅
                case BM_cSceneController.eWorldMapSetType.eWORLDMOVE_NONE:
                case BM_cSceneController.eWorldMapSetType.eLOBBY:
                case BM_cSceneController.eWorldMapSetType.ePVP:
                    // Lobby and PVP aim two stages past the progress, capped at 320; for example,
                    // progress 319 gives 321, which is capped to 320.
                    iReturnStage = MonoSingleton<BM_cAppController>.Instance.iProgressStageNum + 2;

                    if (iReturnStage > 320)
                    {
                        iReturnStage = 320;
                    }
                    break;
                //인게임에서 돌아왔을때
                case BM_cSceneController.eWorldMapSetType.eINGAME:
                    //정의한 카메라 자동연출은 유저의 현제스테이지보다 2높아야지 스테이지보오드와 카메라의 정합성이 맞는다.
                    if (MonoSingleton<BM_cAppController>.Instance.bClearNewStage || MonoSingleton<BM_cAppController>.Instance.m_bTutorialPvpInGame)
                    {
                        // A fresh clear or tutorial PVP uses progress + 1; replaying an older
                        // stage uses the selected stage + 1.
                        iReturnStage = MonoSingleton<BM_cAppController>.Instance.iProgressStageNum + 1;
                    }
                    else 
                    {
                        iReturnStage = MonoSingleton<BM_cAppController>.Instance.iSelStageNum + 1;
                    }
                    break;
                //테마이동전
                case BM_cSceneController.eWorldMapSetType.eGOTOMAIN:
                    // Heading to the main map: before the resume stage, the view goes to the inner
                    // entry stage + 1; otherwise it goes to the resume stage + 1.
                    if ((MonoSingleton<BM_cAppController>.Instance.iProgressStageNum) < sWorldManager.iResumeMainStageNum)
                    {
                        iReturnStage = sWorldManager.iEnterInStageNum + 1;
                    }
                    else
                    {
                        iReturnStage = sWorldManager.iResumeMainStageNum + 1;
                    }
                    break;

                case BM_cSceneController.eWorldMapSetType.eGOTOINNER:
                    // Heading inside: progress from the inner entry stage through the inner end -
                    // 2 views progress + 2; anything else views the inner start + 1.
                    if ((MonoSingleton<BM_cAppController>.Instance.iProgressStageNum) >= sWorldManager.iEnterInStageNum && MonoSingleton<BM_cAppController>.Instance.iProgressStageNum <= (sWorldManager.iEndInStageNum - 2))
                    {
                        iReturnStage = MonoSingleton<BM_cAppController>.Instance.iProgressStageNum + 2;
                    }
                    else
                    {
                        iReturnStage = sWorldManager.iStartInStageNum + 1;
                    }
                    break;

                case BM_cSceneController.eWorldMapSetType.eSceneBackward:
                    iReturnStage = sWorldManager.iThmEndStageNum + 1;
                    break;

                case BM_cSceneController.eWorldMapSetType.eSceneForward:
                    iReturnStage = sWorldManager.iThmStartStageNum + 1;
                    break;

                case BM_cSceneController.eWorldMapSetType.eTHEMACLEAR:
                    iReturnStage = sWorldManager.iThmStartStageNum + 1;
                    break;
            }

            // Every mode except eGOTOINNER is shifted down by 160 per block of 8 theme indexes,
            // and a negative result is undone. For example, iThemaIdx 9 with lobby progress 170
            // gives 172 - 160 = 12, while a value of 5 would give -155 and go back to 5.
            if (MonoSingleton<BM_cSceneController>.Instance.eWorldmapType != BM_cSceneController.eWorldMapSetType.eGOTOINNER)
            {
                iReturnStage -= (MonoSingleton<BM_cSceneController>.Instance.iThemaIdx / 8 * 160);

                if (iReturnStage < 0)
                    iReturnStage += (MonoSingleton<BM_cSceneController>.Instance.iThemaIdx / 8 * 160);
            }

            // Finally the value is clamped to the range theme start + 1 through theme end + 1, so
            // every mode lands on a stage of this scene.
            if (iReturnStage < sWorldManager.iThmStartStageNum + 1)
            {
                iReturnStage = sWorldManager.iThmStartStageNum + 1;
            }

            if (iReturnStage > sWorldManager.iThmEndStageNum + 1)
            {
                iReturnStage = sWorldManager.iThmEndStageNum + 1;
            }
            
            return iReturnStage;
        }
    }
    #endregion

   
    #region [캠메이크관련]

    private void SetOnOffThema()
    {
        trMain.gameObject.SetActive(bMainThema);
        trInner.gameObject.SetActive(!bMainThema);
    }

    private void InitCameraSetting()
    {
        // Scans the whole table for the live sub-map. Book_Start and Book_End set the main
        // camera's start and end bounds, and In_Start and In_End set the inner ones; a later match
        // overwrites an earlier one. Unused slots have iObjType -1 and match nothing.
        for (int i = 0; i < m_sWorldInfo.Length; i++)
        {
            if (bMainThema && m_sWorldInfo[i].iThemaStyle == 0)
            {
                switch (m_sWorldInfo[i].iObjType)
                {
                    case 0:
                        cThemaCam.startPos = BM_DefaultCamPos + (Vector3.right *  m_sWorldInfo[i].v3Local.x);
                        break;
                    case 1:
                        cThemaCam.endPos = BM_DefaultCamPos + (Vector3.right * m_sWorldInfo[i].v3Local.x);
                        break;
                }
            }
            else if (!bMainThema && m_sWorldInfo[i].iThemaStyle == 1)
            {
                switch (m_sWorldInfo[i].iObjType)
                {
                    case 4:
                        cThemaCam.startPos = BM_DefaultCamPos + (Vector3.right * m_sWorldInfo[i].v3Local.x);
                        break;
                    case 5:
                        cThemaCam.endPos = BM_DefaultCamPos + (Vector3.right * m_sWorldInfo[i].v3Local.x);
                        break;
                }
            }
        }

        // Places the camera at the x of the current view entry. Callers that change
        // iCameraViewIndex afterwards must call SetCamPosition again, as the inner-theme sequences
        // do.
        cThemaCam.transform.localPosition = BM_DefaultCamPos + (Vector3.right * m_sWorldInfo[iCameraViewIndex].v3Local.x);
    }

    /// <summary>
    /// 스테이지클리어시 카메라 자동연출
    /// </summary>
    /// <returns> 루틴</returns>
    IEnumerator BM_AutoStageCameraMove() 
    {
        bClearShow = true;
 
        Vector3 v3TargetPos = Vector3.zero;
        float fTripTime = 0f;
        bool bEnableTrip = false;
        float bShowTime = 0f;
        int iClearCharNum = -1;
        int iThmIndex = -1;
        // Read once up front, because later steps change eWorldmapType and bClearNewStage, which
        // ViewStageNum depends on.
        int iViewStageNum = ViewStageNum;


        //------------광고도달시 내용업뎃--------------
        //광고가 있으면
        if (MonoSingleton<BM_cAppController>.Instance.m_bConnectNetwork == true)
        {
            // An ad round runs on every fifth view stage after a fresh clear, when both Vungle
            // flags are set, iAdvCount2 is positive and cRoulet is set. The sequence then stalls
            // until bAutoAdView becomes false.
            if (iViewStageNum % 5 == 0 && MonoSingleton<BM_cAppController>.Instance.bClearNewStage && MonoSingleton<VungleAd>.Instance.bEnableVungleAD
            && MonoSingleton<VungleAd>.Instance.bIsInit && MonoSingleton<BM_cAppController>.Instance.sUserInfo.iAdvCount2 > 0 && (MonoSingleton<BM_cAppController>.Instance.cRoulet != null))
            {
                bAutoAdView = true;
                MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eITEM_SHOW_AD_CNT_REQ, 2);
                while (bAutoAdView)
                {
                    yield return null;
                }
            }
        }

        //튜토리얼 모드 후 월드맵으로 돌아왔을떄 월드맵에서 클리어되도록
        if (MonoSingleton<BM_cAppController>.Instance.iProgressStageNum.Equals(319))
        {
            for (int i = 0; i < m_sWorldInfo.Length; i++)
            {
                if (iViewStageNum.Equals(m_sWorldInfo[i].iStageNum))
                {
                    iCameraViewIndex = i;
                }
            }

            cThemaCam.SetCamPosition(iCameraViewIndex);

            for (int i = 0; i < ar_cSelector.Length; i++)
            {
                if (ar_cSelector[i].iStageNum.Equals(MonoSingleton<BM_cAppController>.Instance.iProgressStageNum + 1))
                {
                    yield return StartCoroutine(ar_cSelector[i].BM_PlayClearAnim(MonoSingleton<BM_cAppController>.Instance.iSaveBeforePlayStar));
                }
            }

            MonoSingleton<BM_cSceneController>.Instance.eWorldmapType = BM_cSceneController.eWorldMapSetType.eWORLDMOVE_NONE;

            eCamAutoMoveType = eCamMoveType.eNO_CAMMOVE;

            MonoSingleton<BM_cAppController>.Instance.bClearNewStage = false;

            yield break;
        }

        /* 카메라셋에 정해진것들이아무것도없으면, 캠이동은 하지않는다(인게임에서 돌아올때 온 곳) */
        if (m_sWorldInfo[iCameraViewIndex].iStageNum.Equals(sWorldManager.iEnterInStageNum + 1))
        {
            eCamAutoMoveType = eCamMoveType.eSTARTINNERSTAGE;
        }
        else if (m_sWorldInfo[iCameraViewIndex].iStageNum.Equals(sWorldManager.iEndInStageNum + 1))
        {
            eCamAutoMoveType = eCamMoveType.eCLEARINNERSTAGE;
        }
        else
        {
            eCamAutoMoveType = eCamMoveType.eSTAGECLEAR;

            //보스스테이지를 깼는지 확인하여 이펙트캐릭터 번호를 넣어줌
            for (int i = 0; i < sWorldManager.arriThemaBossStage.Length; i++)
            {
                if (iViewStageNum.Equals(sWorldManager.arriThemaBossStage[i] + 1))
                {
                    // Boss index i supplies the character to visit (arriThemaCharCnt[i]) and
                    // raises m_iClearThemaIndex, which BM_SetPortrait reads.
                    eCamAutoMoveType = eCamMoveType.eBOSSCLEAR;
                    iClearCharNum = sWorldManager.arriThemaCharCnt[i];
                    iThmIndex = i;
                    m_iClearThemaIndex++;
                    break;
                }
            }
        }

        //튜토리얼중이면 자동연출X
        if (!MonoSingleton<BM_cAppController>.Instance.m_bTutorialPvpInGame)
        {
            // Each selector at the selected stage + 1 plays its clear animation, one after
            // another, before any camera move.
            for (int i = 0; i < ar_cSelector.Length; i++)
            {
                if (ar_cSelector[i].iStageNum == (MonoSingleton<BM_cAppController>.Instance.iSelStageNum + 1))
                {

                    //날려준 스테이지에대하여 클리어연출을 해준다.
                    yield return StartCoroutine(ar_cSelector[i].BM_PlayClearAnim(MonoSingleton<BM_cAppController>.Instance.iSaveBeforePlayStar));
                }
            }
        }
        MonoSingleton<BM_cAppController>.Instance.bClearNewStage = false;


        switch (eCamAutoMoveType)
        {
            case eCamMoveType.eSTAGECLEAR:
                // Plain clear: the trip targets the entry of the stage after the view stage.
                for (int i = 0; i < m_sWorldInfo.Length; i++)
                {
                    if (m_sWorldInfo[i].iStageNum.Equals(iViewStageNum + 1))
                    {
                        v3TargetPos = m_sWorldInfo[i].v3Local;
                        break;
                    }
                }

                fTripTime = 0.5f;
                bEnableTrip = false;
                bShowTime = 0f;

                if (MonoSingleton<BM_cAppController>.Instance.m_bTutorial)
                {
                    MonoSingleton<BM_cAppController>.Instance.bOpenNextStageView = true;
                }

                if (iViewStageNum == 2)
                {
                    MonoSingleton<BM_cSceneController>.Instance.BM_CheckLobbyTuto(1);
                }
                // The sequence waits here until the tutorial flag drops.
                while (MonoSingleton<BM_cAppController>.Instance.m_bTutorial)
                {
                    yield return null;
                }

                // An empty callback with zero delay: input locks, the clear-show flag drops, and
                // the unlock follows 0.4 s later.
                yield return StartCoroutine(UnlockStageAnim(0f, delegate()
                {

                }));

                // The particle and the stage window use progress + 2, while the camera uses view +
                // 1. After a fresh clear these agree only when the ViewStageNum offset is zero.
                CreateStageIconParticle(MonoSingleton<BM_cAppController>.Instance.iProgressStageNum + 2);

                // When the portrait tween ends, it opens the stage window through StageWndOpen.
                PortraitAutoMove(v3TargetPos, fTripTime, true);

                yield return StartCoroutine(cThemaCam.CameraAutoMove(v3TargetPos, fTripTime, bEnableTrip, bShowTime, true, 0, 0, 0,false));

                break;
            case eCamMoveType.eBOSSCLEAR:
                fTripTime = 1.5f;
                bEnableTrip = false;
                bShowTime = 1f;

                //튜토리얼중이면 자동연출X
                if (!MonoSingleton<BM_cAppController>.Instance.m_bTutorialPvpInGame)
                {
                    // Boss clear: the camera first flies to 200 units left of the boss's map
                    // character, then back to where it started. Both trips pass the character
                    // index to the camera.
                    v3TargetPos = m_sWorldCharInfo[iClearCharNum].v3CharPos + (Vector3.left * 200f);
                    Vector3 v3InitPos = cThemaCam.transform.localPosition;
                    yield return StartCoroutine(cThemaCam.CameraAutoMove(v3TargetPos, fTripTime, bEnableTrip, bShowTime, false, 0, iClearCharNum, 0,true));

                    fTripTime = 3f;
                    yield return StartCoroutine(cThemaCam.CameraAutoMove(v3InitPos, fTripTime, bEnableTrip, 0f, true, 1, iClearCharNum, sWorldManager.arriThemaCharCnt[iThmIndex] - 1,true));

                    MonoSingleton<BM_cSceneController>.Instance.BM_CheckLobbyTuto(2);
                    MonoSingleton<BM_cSceneController>.Instance.BM_CheckLobbyTuto(15);

                    if (MonoSingleton<BM_cAppController>.Instance.m_bTutorial)
                    {
                        MonoSingleton<BM_cAppController>.Instance.bOpenNextStageView = true;
                    }
                    MonoSingleton<BM_cAppController>.Instance.bOpenNextStageView = true;

                    while (MonoSingleton<BM_cAppController>.Instance.m_bTutorial)
                    {
                        yield return null;
                    }
                }

                fTripTime = 0.5f;

                // With a null callback, the 1 s delay is skipped.
                yield return StartCoroutine(UnlockStageAnim(1f, null));

                // Clearing the third boss ends the scene. The camera flies to the first Book_End
                // entry in the table, the click loop is stopped, and a new loop starts in
                // automatic mode to turn the page.
                if (iViewStageNum.Equals(sWorldManager.arriThemaBossStage[2] + 1))
                {
                    for (int i = 0; i < m_sWorldInfo.Length; i++)
                    {
                        if (m_sWorldInfo[i].iObjType == 1)
                        {
                            iCameraViewIndex = i;
                            v3TargetPos = m_sWorldInfo[iCameraViewIndex].v3Local;
                            break;
                        }
                    }

                    yield return StartCoroutine(cThemaCam.CameraAutoMove(v3TargetPos, fTripTime, bEnableTrip, bShowTime, true, 0, 0, 0,false));

                    // Stopping the old loop first keeps two loops from reacting to clicks at once.
                    if (m_ieMoveThemaRoutine != null) StopCoroutine(m_ieMoveThemaRoutine);

                    StartCoroutine(BM_MoveThemaRoutine(true));
                }
                else
                {

                    // Any other boss: move on to the next stage and show the talk popup. The stage
                    // window opens only if bOpenNextStageView is still set.
                    for (int i = 0; i < m_sWorldInfo.Length; i++)
                    {
                        if (m_sWorldInfo[i].iStageNum.Equals(iViewStageNum + 1))
                        {
                            v3TargetPos = m_sWorldInfo[i].v3Local;
                            break;
                        }
                    }
                    CreateStageIconParticle(MonoSingleton<BM_cAppController>.Instance.iProgressStageNum + 2); 

                    PortraitAutoMove(v3TargetPos, fTripTime, false);

                    yield return StartCoroutine(cThemaCam.CameraAutoMove(v3TargetPos, fTripTime, bEnableTrip, bShowTime, true, 0, 0, 0,false));

                    yield return new WaitForSeconds(0.5f);

                    yield return StartCoroutine(StartTalk());

                    if (MonoSingleton<BM_cAppController>.Instance.bOpenNextStageView)
                    {
                        StageWndOpen();
                    }
                    else
                    {
                        eCamAutoMoveType = eCamMoveType.eNO_CAMMOVE;
                    }
                }
                MonoSingleton<BM_cAppController>.Instance.m_bTutorialPvpInGame = false;
                break;

            //내부테마 시작하기로 이동
            case eCamMoveType.eSTARTINNERSTAGE:
                // Entering the inner map: the camera aims 290 units below the first main-map
                // SwitchThema entry before the fade.
                for (int i = 0; i < m_sWorldInfo.Length; i++)
                {
                    if (m_sWorldInfo[i].iObjType == 3 && m_sWorldInfo[i].iThemaStyle == 0)
                    {
                        v3TargetPos = m_sWorldInfo[i].v3Local;
                        break;
                    }
                }

                fTripTime = 0.5f;
                bEnableTrip = false;
                bShowTime = 0f;

                yield return StartCoroutine(UnlockStageAnim(1f, delegate()
                {

                }));

                v3TargetPos += Vector3.down * 290;

                PortraitAutoMove(v3TargetPos, fTripTime, false);
                yield return StartCoroutine(cThemaCam.CameraAutoMove(v3TargetPos, fTripTime, bEnableTrip, bShowTime, true, -1, 0, 0,false));
                
                MonoSingleton<BM_cSceneController>.Instance.bNotChageScene = true;
                MonoSingleton<BM_cSceneController>.Instance.StartFade(1);
                yield return new WaitForSeconds(2f);

                bMainThema = false;
                SetOnOffThema();

                // After the 2 s fade wait, the camera, its bounds and the view index are reset for
                // the inner map. The portrait is reparented before its local position is set, so
                // the position is read in inner-map coordinates.
                cThemaCam = trInner.FindChild("Main Camera").GetComponent<BM_cWorldCamera>();

                InitCameraSetting();

                for (int i = 0; i < m_sWorldInfo.Length; i++)
                {
                    if (m_sWorldInfo[i].iThemaStyle == 1 && m_sWorldInfo[i].iObjType == 4)
                    {
                        iCameraViewIndex = i;
                        break;
                    }
                }

                goUserPortrait.transform.parent = trInner;
                goUserPortrait.transform.localPosition = m_sWorldInfo[iCameraViewIndex].v3Local;

                cThemaCam.SetCamPosition(iCameraViewIndex);

                // There is no break here, so the last entry with view + 1 wins.
                for (int i = 0; i < m_sWorldInfo.Length; i++)
                {
                    if ((iViewStageNum + 1).Equals(m_sWorldInfo[i].iStageNum))
                    {
                        v3TargetPos = m_sWorldInfo[i].v3Local;
                    }
                }

                yield return StartCoroutine(UnlockStageAnim(1f, delegate()
                {

                }));

				CreateStageIconParticle(MonoSingleton<BM_cAppController>.Instance.iProgressStageNum + 2); 

                PortraitAutoMove(v3TargetPos, fTripTime, true);

                yield return StartCoroutine(cThemaCam.CameraAutoMove(v3TargetPos, fTripTime, bEnableTrip, bShowTime, true, -1, 0, 0,false));;

                break;

            //테마 정리하기로 이동
            case eCamMoveType.eCLEARINNERSTAGE:

				// Leaving the inner map: the camera aims 50 units below the first inner In_End
				// entry. The main map then returns, centred on the SwitchThemaExit entry.
				for(int i = 0; i < m_sWorldInfo.Length; i++)
				{
					if(m_sWorldInfo[i].iObjType == 5 && m_sWorldInfo[i].iThemaStyle == 1)
					{
						v3TargetPos = m_sWorldInfo[i].v3Local;
						break;
					}
				}

                fTripTime = 0.5f;
                bEnableTrip = false;
                bShowTime = 0f;

                v3TargetPos += Vector3.down * 50f;

                yield return StartCoroutine(UnlockStageAnim(1f, delegate()
                {

                }));

                PortraitAutoMove(v3TargetPos, fTripTime, false);
                yield return StartCoroutine(cThemaCam.CameraAutoMove(v3TargetPos, fTripTime, bEnableTrip, bShowTime, true, -1, 0, 0,false));
                
                MonoSingleton<BM_cSceneController>.Instance.bNotChageScene = true;
                MonoSingleton<BM_cSceneController>.Instance.StartFade(1);
                yield return new WaitForSeconds(2f);

                bMainThema = true;

                SetOnOffThema();
                cThemaCam = trMain.FindChild("Main Camera").GetComponent<BM_cWorldCamera>();

                // Reparented before its local position is written below, so that position uses
                // main-map coordinates.
                goUserPortrait.transform.parent = trMain;
                InitCameraSetting();
                for (int i = 0; i < m_sWorldInfo.Length; i++)
                {
                    if (m_sWorldInfo[i].iThemaStyle == 0 && m_sWorldInfo[i].iObjType == 6)
                    {
                        iCameraViewIndex = i;
                        break;
                    }
                }

                goUserPortrait.transform.localPosition = m_sWorldInfo[iCameraViewIndex].v3Local;

                cThemaCam.SetCamPosition(iCameraViewIndex);

                for (int i = 0; i < m_sWorldInfo.Length; i++)
                {
                    if ((iViewStageNum + 1).Equals(m_sWorldInfo[i].iStageNum))
                    {
                        v3TargetPos = m_sWorldInfo[i].v3Local;
                        break;
                    }
                }

                yield return StartCoroutine(UnlockStageAnim(1f, delegate()
                {

                }));

                CreateStageIconParticle(MonoSingleton<BM_cAppController>.Instance.iProgressStageNum + 2); 

                PortraitAutoMove(v3TargetPos, fTripTime, true);

                yield return StartCoroutine(cThemaCam.CameraAutoMove(v3TargetPos, fTripTime, bEnableTrip, bShowTime, true, -1, 0, 0, false));;

                break;
        }
        // One frame later the entry mode becomes eWORLDMOVE_NONE, so later ViewStageNum reads
        // follow the lobby rule.
        yield return null;

        MonoSingleton<BM_cSceneController>.Instance.eWorldmapType = BM_cSceneController.eWorldMapSetType.eWORLDMOVE_NONE;

        MonoSingleton<BM_cAppController>.Instance.bClearNewStage = false;

    }
    #endregion

    IEnumerator StartTalk()
    {
        // Activates and initialises the talk popup found in Awake, then waits for its talk
        // coroutine to end.
        cTalk.gameObject.SetActive(true);
        cTalk.InitTalk();
        yield return StartCoroutine(cTalk.StartTalk());
    }

    /// <summary>
    /// 초상화 불러오는 함수
    /// </summary>
    /// <param name="bMyAccount">bMyAccount. 페이스북인지아닌지 여부</param>
    /// <param name="iIndex">iIndex. 페이스북의 프렌드리스트 접근</param>
    public void BM_SetPortrait(bool bMyAccount = true, int iIndex = 0)
    {
        // Places the player's portrait (bMyAccount true) or the portrait of friend iIndex on the
        // table entry of their stage. The portrait is parented to the matching sub-map and
        // recorded in dictGoUserFaces.
        bool bTrue = false;
        
        int iIndexInMap = 0;
        int iStageNum = 0;

        bool bIsMainThema = true;

        BM_sWldFbPortraitInfo tempInfo;

        if(bMyAccount)
        {
            // Early exits for the player. Going inside needs progress within the inner start to
            // end stages; going out needs progress outside them. Scene turns and minimap moves
            // need the next stage's scene to be this scene.
            switch (MonoSingleton<BM_cSceneController>.Instance.eWorldmapType)
            {
                //테마이동전
                case BM_cSceneController.eWorldMapSetType.eGOTOINNER:
                    if (MonoSingleton<BM_cAppController>.Instance.iProgressStageNum < sWorldManager.iStartInStageNum)
                        return;
                    if (MonoSingleton<BM_cAppController>.Instance.iProgressStageNum > sWorldManager.iEndInStageNum)
                        return;

                    break;
                case BM_cSceneController.eWorldMapSetType.eGOTOMAIN:
                    if (MonoSingleton<BM_cAppController>.Instance.iProgressStageNum >= sWorldManager.iStartInStageNum && MonoSingleton<BM_cAppController>.Instance.iProgressStageNum <= sWorldManager.iEndInStageNum)
                        return;
                    break;
                case BM_cSceneController.eWorldMapSetType.eSceneBackward:
                case BM_cSceneController.eWorldMapSetType.eSceneForward:
                case BM_cSceneController.eWorldMapSetType.eMINIMAPMOVE:
                    if (!MonoSingleton<BM_cAppController>.Instance.BM_GetSceneNumFStage(MonoSingleton<BM_cAppController>.Instance.iProgressStageNum + 1).Equals(iThemaObjectNum))
                        return;

                    break;
            }

            //해당하는 스테이지의 조건
            iStageNum = MonoSingleton<BM_cAppController>.Instance.iProgressStageNum + 2;

            // Each player branch below that finds an entry resets this flag from the entry's
            // style.
            bIsMainThema = false;
            // Until m_iClearThemaIndex reaches 2, the portrait is placed only if stage progress +
            // 1 belongs to this scene.
            if(m_iClearThemaIndex < 2)
            {
                if (!MonoSingleton<BM_cAppController>.Instance.BM_GetSceneNumFStage(iStageNum-1).Equals(iThemaObjectNum))
                    return;
            }



            // Once ArrsStageProgress[319] has stars, the portrait goes on the entry numbered 320,
            // and the last such entry wins.
            if(MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[319].iGetStar > 0)
            {
                for (int i = 0; i < m_sWorldInfo.Length; i++)
                {
                    //최종보스스테이지
                    if(m_sWorldInfo[i].iStageNum.Equals(320))
                    {
                        if(m_sWorldInfo[i].iThemaStyle == 1)
                        {
                            bIsMainThema = false;
                        }
                        else
                        {
                            bIsMainThema = true;
                        }
                        bTrue = true;
                        iIndexInMap = i;
                    }
                }
            }
            else
            { 
                int iViewIndex = ViewStageNum;

                // The same 160-per-8-theme offset as in ViewStageNum, added back to table stage
                // numbers before comparing them with progress + 2.
                int iForNum = (MonoSingleton<BM_cSceneController>.Instance.iThemaIdx/ 8 * 160);

                for (int i = 0; i < m_sWorldInfo.Length; i++)
                {
                    //bClearNewStage 가 트루면 현제 점령한 맵의스테이지번호가 유저 초상화의 위치
                    if (MonoSingleton<BM_cAppController>.Instance.bClearNewStage || MonoSingleton<BM_cAppController>.Instance.m_bTutorialPvpInGame)
                    {
                        // A fresh clear compares against ViewStageNum without the offset and keeps
                        // the last match. The other two branches compare offset numbers against
                        // progress + 2 and stop at the first match.
                        if (m_sWorldInfo[i].iStageNum.Equals(iViewIndex))
                        {
                            if (m_sWorldInfo[i].iThemaStyle == 1)
                            {
                                bIsMainThema = false;
                            }
                            else
                            {
                                bIsMainThema = true;
                            }
                            bTrue = true;

                            iIndexInMap = i;
                        }
                    }
                    //비튜토리얼도중은 
                    else if (MonoSingleton<BM_cSceneController>.Instance.eWorldmapType == BM_cSceneController.eWorldMapSetType.eTHEMACLEAR)
                    {
                        if ((m_sWorldInfo[i].iStageNum+ iForNum).Equals(MonoSingleton<BM_cAppController>.Instance.iProgressStageNum + 2))
                        {
                            if (m_sWorldInfo[i].iThemaStyle == 1)
                            {
                                bIsMainThema = false;
                            }
                            else
                            {
                                bIsMainThema = true;
                            }
                            bTrue = true;

                            iIndexInMap = i;

                            break;
                        }
                    }
                    else if ((m_sWorldInfo[i].iStageNum + iForNum).Equals(MonoSingleton<BM_cAppController>.Instance.iProgressStageNum + 2))
                    {
                        if (m_sWorldInfo[i].iThemaStyle == 1)
                        {
                            bIsMainThema = false;
                        }
                        else
                        {
                            bIsMainThema = true;
                        }
                        bTrue = true;

                        iIndexInMap = i;

                        break;
                    }
                }
            }
            
            if (bTrue)
            {
                // Only the first call creates the portrait; later calls return here, so the own
                // portrait is never duplicated.
                if(goUserPortrait == null) goUserPortrait = Instantiate(goUserPortraitPrefab) as GameObject;
                else return;

                MonoSingleton<BM_cAppController>.Instance.BM_SetMyAvatarImg(0, goUserPortrait.transform.GetChild(0).GetChild(0).GetComponent<UITexture>(), ref MonoSingleton<BM_cAppController>.Instance.Temptex);
                UISprite CachingPortraitFrame = goUserPortrait.transform.GetChild(0).GetComponent<UISprite>();
                UITexture CachingUserFaceObject = CachingPortraitFrame.transform.GetChild(0).GetComponent<UITexture>();

                CachingPortraitFrame.spriteName = ar_strPortraitSprName[3];
                CachingPortraitFrame.MakePixelPerfect();

                CachingUserFaceObject.width = 100;
                CachingUserFaceObject.height = 100;

                if (bIsMainThema)
                {
                    goUserPortrait.transform.parent = trMain;
                }
                else
                {
                    goUserPortrait.transform.parent = trInner; 
                }

                CachingUserFaceObject.transform.localPosition = Vector3.up * 8f;

                // Placed 130 units above the entry; PortraitAutoMove uses the same lift.
                goUserPortrait.transform.localPosition = m_sWorldInfo[iIndexInMap].v3Local + (Vector3.up * 130f);
                goUserPortrait.name = "MyPortranit";

                tempInfo = new BM_sWldFbPortraitInfo();
				tempInfo.bMyID = true;
                
                // m_iFriendIndex becomes the last friend-list index flagged bMyAccount. When no
                // entry is flagged, it stays at the iIndex argument, which is 0 by default.
                for (int i = 0; i < MonoSingleton<BM_cAppController>.Instance.lFBFriendList.Count; ++i)
                {
                    //내 계정이면 내 페이스북 초상화 갱신.
                    if (MonoSingleton<BM_cAppController>.Instance.lFBFriendList[i].bMyAccount) {
                        iIndex = i;
                    }
                }

                tempInfo.m_iFriendIndex = iIndex;

                tempInfo.m_strUserId = MonoSingleton<BM_cAppController>.Instance.sUserInfo.strFaceBookID;
                tempInfo.m_iStageNumber = iStageNum;

                dictGoUserFaces.Add(tempInfo, goUserPortrait);

            }
        }
        else
        {
            /* 페이스북 가공부분 */
            iStageNum = MonoSingleton<BM_cAppController>.Instance.lFBFriendList[iIndex].iFBMaxStageNum;

            // A friend appears only when the scene of their max stage - 1 is this scene.
            if(!MonoSingleton<BM_cAppController>.Instance.BM_GetSceneNumFStage(iStageNum-1).Equals(iThemaObjectNum))
                return;

            // There is no break, so the last entry with that stage wins. Its sub-map comes from
            // MainThemaByStage, which uses the first match.
            for (int i = 0; i < m_sWorldInfo.Length; i++)
            {
                if (m_sWorldInfo[i].iStageNum.Equals(iStageNum))
                {
                    bIsMainThema = MainThemaByStage(iStageNum);

                    bTrue = true;
                    iIndexInMap = i;
                }
            }

            // Friends past stage 320 whose stage has no entry fall back to the entry numbered 320.
            if (!bTrue && iStageNum > 320)
            {
                for (int i = 0; i < m_sWorldInfo.Length; i++)
                {
                    //최종보스스테이지
                    if (m_sWorldInfo[i].iStageNum.Equals(320))
                    {
                        if (m_sWorldInfo[i].iThemaStyle == 1)
                        {
                            bIsMainThema = false;
                        }
                        else
                        {
                            bIsMainThema = true;
                        }
                        bTrue = true;
                        iIndexInMap = i;
                    }
                }
            }

            GameObject tempObj = null;
            
            if (bTrue)
            {
                // tempObj is always null here, so a new portrait is created for every friend who
                // found an entry.
                if (tempObj == null) tempObj = Instantiate(goUserPortraitPrefab) as GameObject; 
                else return;

                UISprite CachingPortraitFrame = tempObj.transform.GetChild(0).GetComponent<UISprite>();
                UITexture CachingUserFaceObject = CachingPortraitFrame.transform.GetChild(0).GetComponent<UITexture>();

                CachingPortraitFrame.spriteName = ar_strPortraitSprName[2];
                CachingPortraitFrame.MakePixelPerfect();


                CachingUserFaceObject.mainTexture = MonoSingleton<BM_cAppController>.Instance.lFBFriendList[iIndex].texFbUserImg;
                CachingUserFaceObject.width = 100;
                CachingUserFaceObject.height = 100;

                CachingUserFaceObject.transform.localPosition = Vector3.up * 8f;

                if (bIsMainThema)
                {
                    tempObj.transform.parent = trMain;
                }
                else
                {
                    tempObj.transform.parent = trInner;
                }

                // Each portrait already on the same stage, the player's included, pushes this one
                // 30 units right and 30 up. For example, two earlier portraits give +60 right and
                // +60 up on top of the base 130 lift.
                int iPortraitKN = 0;
                List<KeyValuePair<BM_sWldFbPortraitInfo, GameObject>> pList = dictGoUserFaces.ToList();
                for (int i = 0; i < pList.Count; i++)
                {
                    if (pList[i].Key.m_iStageNumber == iStageNum)
                    {
                        ++iPortraitKN;
                    }
                }

                tempObj.name = MonoSingleton<BM_cAppController>.Instance.StrbString("FriendPortrait_", iIndex);

                tempObj.transform.localPosition = m_sWorldInfo[iIndexInMap].v3Local + (Vector3.up * 130f) + (Vector3.right * 30f * (float)(iPortraitKN) + Vector3.up * 30f * (float)(iPortraitKN));

                // The post-increments lower the depths so later portraits draw behind earlier
                // ones. With two earlier portraits, the frame loses 2 and the face loses 3.
                CachingPortraitFrame.depth = CachingPortraitFrame.depth - (iPortraitKN++);
                CachingUserFaceObject.depth = CachingUserFaceObject.depth - (iPortraitKN++);

                tempInfo = new BM_sWldFbPortraitInfo();

                tempInfo.m_strUserId = MonoSingleton<BM_cAppController>.Instance.lFBFriendList[iIndex].strPlayerId;
                tempInfo.bMyID = false;
                //전체친구리스트로부터
                tempInfo.m_iFriendIndex = iIndex;
                tempInfo.m_iStageNumber = iStageNum;

                dictGoUserFaces.Add(tempInfo, tempObj);
            }
        }
    }

    private void PortraitAutoMove(Vector3 v3Target, float fTriptime, bool bOpenStage = true) 
    {
        // Without the own portrait there is nothing to move. Otherwise the tween runs from the
        // current spot to 130 units above the target over the trip time. When bOpenStage is set,
        // StageWndOpen is added to the tween's finish callbacks.
        if (goUserPortrait == null)
        {
            return;
        }
        TweenPosition m_TwPosition = goUserPortrait.GetComponent<TweenPosition>();
        m_TwPosition.from = goUserPortrait.transform.localPosition;
        m_TwPosition.to = v3Target + (Vector3.up * 130f);
        m_TwPosition.ResetToBeginning();
        m_TwPosition.duration = fTriptime;
        m_TwPosition.PlayForward();

        if (bOpenStage)
        {
            EventDelegate.Add(m_TwPosition.onFinished, StageWndOpen);
        }
    }

    void StageWndOpen()
    {
        // Ends the automatic move first. It then opens the stage info window for progress + 2 only
        // outside the tutorial, only before the third boss has been passed, and only when
        // bOpenNextStageView is set; the flag drops once the window opens.
        if (eCamAutoMoveType != eCamMoveType.eNO_CAMMOVE) eCamAutoMoveType = eCamMoveType.eNO_CAMMOVE;

        if (MonoSingleton<BM_cAppController>.Instance.m_bTutorial) return;
        // For example, with the third boss at stage 120 and ViewStageNum 122, the test 120 < 121
        // holds, so no window opens.
        if (sWorldManager.arriThemaBossStage[2] < ViewStageNum-1) return;

        if (MonoSingleton<BM_cAppController>.Instance.bOpenNextStageView)
        {
            MonoSingleton<BM_cUIController>.Instance.eCurrentMode = BM_eWindowMode.eSTAGEVIEW;
            MonoSingleton<BM_cUIController>.Instance.cStageInfoUI.gameObject.SetActive(true);

            MonoSingleton<BM_cUIController>.Instance.cStageInfoUI.BM_ViewStageInfo(MonoSingleton<BM_cAppController>.Instance.iProgressStageNum + 2);

            MonoSingleton<BM_cAppController>.Instance.bOpenNextStageView = false;

        }
    }

    public bool bCheckPos(BM_sWorldmapCharInfo[] sCharInfoArr, int iChkIndex)
    {
        // True once the camera x passes a point 100 units before the character's x; for example, a
        // character at x 500 counts from a camera x above 400.
        Vector3 tempPos = sCharInfoArr[iChkIndex].v3CharPos;

        float fCharPosX = tempPos.x;

        //스크롤뷰 라인 나타나기 전에 활성화 처리
        if (cThemaCam.transform.localPosition.x > fCharPosX - 100f)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 이전 스테이지보다 라벨이 오른쪽 스테이지에 생기면 이동 이펙트
    /// </summary>
    /// <param name="v3Position"></param>
    public void CreateCharChange(Vector3 v3Position, float destTime = 0f)
    {
        // Plays a sound and spawns particle effect 18 under the main map at the given position, so
        // the position must be in main-map coordinates.
        MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(97);
        StartCoroutine(MonoSingleton<BM_cAppController>.Instance.BM_CreateUIParticle(18, trMain, v3Position.x, v3Position.y, v3Position.z, 30, destTime));
    }

    /// <summary>
    /// 인테마로 들어오는 버튼
    /// </summary>
    public void BTN_GotoInThema()
    {
        int iInThemaEnterStage = 0;

        // There is no break, so the last inner stage entry in table order sets the threshold. With
        // no inner stages, the threshold stays 0 and the check below always passes.
        for (int i = 0; i < m_sWorldInfo.Length; i++)
        {
            if (m_sWorldInfo[i].iThemaStyle == 1 && m_sWorldInfo[i].iObjType == 2)
            {
                iInThemaEnterStage = m_sWorldInfo[i].iStageNum;
            }
        }

        // The switch is allowed only once the view stage reaches that threshold, and only from the
        // main map.
        if (ViewStageNum < iInThemaEnterStage) return;
        if (!bMainThema) return;

        bMainThema = false;

        cThemaCam = trInner.FindChild("Main Camera").GetComponent<BM_cWorldCamera>();

        SetOnOffThema();

        InitCameraSetting();
    }

    //메인테마로 갈 때 사용
    //테마 클리어 했다면 자연스럽게 트리거를 안하더라도 갈 수 있도록 해줌
    //카메라 만들어진 함수를 재사용하여 자연스러운 움직임을 구현함
    public void BTN_GotoOutThema()
    {
        // The mirror of BTN_GotoInThema, with no stage check.
        if (bMainThema) return;

        bMainThema = true;
        cThemaCam = trMain.FindChild("Main Camera").GetComponent<BM_cWorldCamera>();

        SetOnOffThema();

        InitCameraSetting();
    }

    public void FadeCamera()
    {
        // A pending InvokeFadeIn means a switch is already underway, so repeated calls are
        // ignored. Otherwise it fades out now and switches the sub-map 1 s later.
        if (IsInvoking("InvokeFadeIn")) return;

        MonoSingleton<BM_cSceneController>.Instance.StartFade(0);

        Invoke("InvokeFadeIn", 1f);
    }

    void InvokeFadeIn()
    {
        SwitchThema();

        MonoSingleton<BM_cSceneController>.Instance.ReverseFade();

        // Clearing bClicked lets bStopDrag allow dragging again.
        BM_cInnerThema.bClicked = false;
    }

    /// <summary>
    /// 메인씬 혹은 인테마씬으로 가게 해주는 변경해주는 함수
    /// </summary>
    public void SwitchThema(EventDelegate ev = null)
    {
        // Does nothing while the camera is dragging.
        if (cThemaCam.bDrag) return;

        //현재가 메인씬이면 이너 테마로 가게끔 세팅
        if (bMainThema)
        {
            MonoSingleton<BM_cSceneController>.Instance.eWorldmapType = BM_cSceneController.eWorldMapSetType.eGOTOINNER;
        }
        else
        {
            MonoSingleton<BM_cSceneController>.Instance.eWorldmapType = BM_cSceneController.eWorldMapSetType.eGOTOMAIN;
        }

        // The flip only matters when SetThemaStyle finds no entry for the view stage. When it does
        // find one, it sets bMainThema from that entry's style, and the mode written above decides
        // which ViewStageNum it searches for.
        bMainThema = !bMainThema;

        // Besides choosing the sub-map, SetThemaStyle picks the camera, repositions it, resets the
        // characters, toggles the sub-maps and refreshes ar_cSelector.
        SetThemaStyle();

        InitCameraSetting();

        // ev runs only after the switch is in place.
        if (ev != null) ev.Execute();
    }

    //메인테마인지 인테마인지에 잘 맞게 카메라 뷰 인덱스를 설정해줌
    private void SetCameraViewIndex()
    {
        // Flips the sub-map flag, repoints cThemaCam and centres it on the entry matching
        // ViewStageNum; both branches run the same search. SetOnOffThema is not called, so the
        // shown sub-map is left as it was.
        bMainThema = !bMainThema;

        cThemaCam = bMainThema ? trMain.FindChild("Main Camera").GetComponent<BM_cWorldCamera>() : trInner.FindChild("Main Camera").GetComponent<BM_cWorldCamera>();

        int iViewIndex = ViewStageNum;
        
        if (!bMainThema)
        {
            for (int i = 0; i < m_sWorldInfo.Length; i++)
            {
                if (m_sWorldInfo[i].iStageNum.Equals(iViewIndex))
                {
                    iCameraViewIndex = i;
                    break;
                }
            }
        }
        else
        {
            for (int i = 0; i < m_sWorldInfo.Length; i++)
            {
                if (m_sWorldInfo[i].iStageNum.Equals(iViewIndex))
                {
                    iCameraViewIndex = i;
                    break;
                }
            }
        }

        cThemaCam.SetCamPosition(iCameraViewIndex);
    }


    /// <summary>
    /// Runs once per frame until it breaks or is stopped. With bOpenNextThema it turns the last
    /// page once and ends. Otherwise it turns a press and release on Book_Start or Book_End into a
    /// scene change by reloading the world map.
    /// </summary>
    IEnumerator BM_MoveThemaRoutine(bool bOpenNextThema = false)
    {

        bool bTouch = false;
        bMoveThema = false;
        bool bPlus = false;
        bool bClick = false;

        while (true)
        {

            //자동으로열려야하면~ 떠라
            if (bOpenNextThema)
            {
                // The automatic turn happens only on the main map; on the inner map the loop
                // simply ends.
                if (bMainThema)
                {
                    bMovenextSceneShow = true;

                    // FindChild looks only at direct children of MainThema.
                    GameObject tempGo = trMain.FindChild("Book_End").gameObject;
                    AnimationClip animClip = tempGo.GetComponent<Animation>().GetClip("Book");

                    tempGo.GetComponent<Animation>().Play(animClip.name, PlayMode.StopAll);
                    MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(419);
                    yield return new WaitForSeconds(animClip.length);
                    
                    // Scene 2 wraps to scene 0, with the selected stage set 160 past scene 0's
                    // start and iThemaIdx recomputed from it. Other scenes simply advance by one.
                    if(MonoSingleton<BM_cAppController>.Instance.iWldSceneNum == 2)
                    {
                        MonoSingleton<BM_cAppController>.Instance.iWldSceneNum = 0;
                        MonoSingleton<BM_cAppController>.Instance.iSelStageNum = MonoSingleton<BM_cAppController>.Instance.m_sWorldManager[MonoSingleton<BM_cAppController>.Instance.iWldSceneNum].iThmStartStageNum + (8 * 20);
                        MonoSingleton<BM_cSceneController>.Instance.iThemaIdx = MonoSingleton<BM_cAppController>.Instance.BM_GetThemeNumFStage(MonoSingleton<BM_cAppController>.Instance.iSelStageNum);
                    }
                    else
                    {
                        MonoSingleton<BM_cAppController>.Instance.iWldSceneNum++;
                    }

                    // eTHEMACLEAR makes the reloaded scene reuse iWldSceneNum in Awake and open on
                    // the theme's first stage.
                    MonoSingleton<BM_cSceneController>.Instance.eWorldmapType = BM_cSceneController.eWorldMapSetType.eTHEMACLEAR;
                    MonoSingleton<BM_cSceneController>.Instance.BM_GoLoading(BM_cSceneController.BM_eSceneState.eWORLDMAP);
                }
                
                break;

            }
            else
            {
                // bClick survives to the release only if cThemaCam.bDrag is true on every frame
                // between press and release, or if both fall in the same frame.
                if (!cThemaCam.bDrag) bClick = false;
                if (Input.GetMouseButtonDown(0))
                {
                    Camera Cam = cThemaCam.GetComponent<Camera>();
                    Ray ray = Cam.ScreenPointToRay(Input.mousePosition);
                    RaycastHit hit;

                    if (Physics.Raycast(ray, out hit))
                    {
                        if (hit.collider != null)
                        {
                            if (hit.collider.gameObject.name.Equals("Book_Start") || hit.collider.gameObject.name.Equals("Book_End"))
                            {
                                bClick = true;
                            }
                        }
                    }
                }

                if (Input.GetMouseButtonUp(0))
                {
                    // bTouch is raised only when the book may be used now. In free play,
                    // Book_Start needs iThemaIdx 3 or more and Book_End needs it below 14.
                    // Otherwise Book_Start needs a scene before this one, and Book_End needs the
                    // next stage's scene to be past this one, stars on the progress stage, and
                    // iThemaIdx below 14.
                    if(!bTouch && !bMoveThema && bClick)
                    {
                        Camera Cam = cThemaCam.GetComponent<Camera>();
                        Ray ray = Cam.ScreenPointToRay(Input.mousePosition);
                        RaycastHit hit;

                        if (Physics.Raycast(ray, out hit))
                        {
                            if (iThemaObjectNum > -1 && hit.collider != null)
                            {
                                if(IsFreePlay)
                                {
                                    if (hit.collider.gameObject.name.Equals("Book_Start"))
                                    {
                                        if (MonoSingleton<BM_cSceneController>.Instance.iThemaIdx >= 3)
                                        {                                        
                                            bTouch = true;
                                            bPlus = false;
                                        }
                                    }
                                    else if (hit.collider.gameObject.name.Equals("Book_End") && MonoSingleton<BM_cSceneController>.Instance.iThemaIdx< 14)
                                    {
                                        bTouch = true;
                                        bPlus = true;                                                                               
                                        if (trMain.FindChild("book_shadow") != null)
                                        {
                                            trMain.FindChild("book_shadow").GetComponent<Animation>().Play();
                                        }
                                    }
                                }
                                else
                                {
                                    if (hit.collider.gameObject.name.Equals("Book_Start"))
                                    {
                                        if (iThemaObjectNum > 0)
                                        {                                            
                                            bTouch = true;
                                            bPlus = false;
                                        }
                                    }
                                    else if (MonoSingleton<BM_cAppController>.Instance.BM_GetSceneNumFStage(MonoSingleton<BM_cAppController>.Instance.iProgressStageNum + 1) > iThemaObjectNum
                                        && MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[MonoSingleton<BM_cAppController>.Instance.iProgressStageNum].iGetStar > 0
                                        && hit.collider.gameObject.name.Equals("Book_End") && MonoSingleton<BM_cSceneController>.Instance.iThemaIdx < 14)
                                    {
                                        bTouch = true;
                                        bPlus = true;
                                        if (trMain.FindChild("book_shadow") != null)
                                        {
                                            trMain.FindChild("book_shadow").GetComponent<Animation>().Play();
                                        }
                                    }
                                }
                            }

                            if (bTouch)
                            {
                                GameObject go = hit.collider.gameObject;
                                AnimationClip animClip = null;

                                // bMoveThema blocks further clicks and dragging, and the entry
                                // mode set below tells the reloaded scene which end to open at.
                                bMoveThema = true;

                                animClip = go.GetComponent<Animation>().GetClip("Book_04_open");

                                switch (go.name)
                                {
                                    case "Book_Start":
                                        bMoveThema = true;
                                        MonoSingleton<BM_cSceneController>.Instance.eWorldmapType = BM_cSceneController.eWorldMapSetType.eSceneBackward;
                                        animClip = go.GetComponent<Animation>().GetClip("Book_04_open");
                                        
                                        break;
                                    case "Book_End":
                                        bMoveThema = true;
                                        MonoSingleton<BM_cSceneController>.Instance.eWorldmapType = BM_cSceneController.eWorldMapSetType.eSceneForward;
                                        animClip = go.GetComponent<Animation>().GetClip("Book");
                                        
                                        break;

                                    default:
                                        bMoveThema = false;
                                        break;
                                }

                                if (go != null && bMoveThema)
                                {
                                    if (MonoSingleton<BM_cSceneController>.Instance.eWorldmapType == BM_cSceneController.eWorldMapSetType.eSceneForward)
                                    {
                                        MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(70);
                                    }
                                    else if (MonoSingleton<BM_cSceneController>.Instance.eWorldmapType == BM_cSceneController.eWorldMapSetType.eSceneBackward)
                                    {
                                        MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(73);
                                    }   
                                    go.GetComponent<Animation>().Play(animClip.name, PlayMode.StopAll);
                                    // The scene change waits for the book animation to finish.
                                    yield return new WaitForSeconds(animClip.length);
                                }
                                Cam = null;
                                animClip = null;
                                go = null;
                                if (bMoveThema)
                                {
                                    // Forward from scene 2 wraps to scene 0, as in the automatic
                                    // turn. Otherwise the scene advances, and the selected stage
                                    // becomes its start plus 160 once iThemaIdx + 1 reaches 8:
                                    // iThemaIdx 6 adds 0, and iThemaIdx 7 adds 160.
                                    if (bPlus)
                                    {
                                        if (MonoSingleton<BM_cAppController>.Instance.iWldSceneNum == 2)
                                        {
                                            MonoSingleton<BM_cAppController>.Instance.iWldSceneNum = 0;
                                            MonoSingleton<BM_cAppController>.Instance.iSelStageNum = MonoSingleton<BM_cAppController>.Instance.m_sWorldManager[MonoSingleton<BM_cAppController>.Instance.iWldSceneNum].iThmStartStageNum +  (8 * 20);
                                            MonoSingleton<BM_cSceneController>.Instance.iThemaIdx = MonoSingleton<BM_cAppController>.Instance.BM_GetThemeNumFStage(MonoSingleton<BM_cAppController>.Instance.iSelStageNum);
                                        }
                                        else
                                        {
                                            MonoSingleton<BM_cAppController>.Instance.iWldSceneNum++;
                                            MonoSingleton<BM_cAppController>.Instance.iSelStageNum = MonoSingleton<BM_cAppController>.Instance.m_sWorldManager[MonoSingleton<BM_cAppController>.Instance.iWldSceneNum].iThmStartStageNum + ( (MonoSingleton<BM_cSceneController>.Instance.iThemaIdx + 1) / 8 * 160);
                                            MonoSingleton<BM_cSceneController>.Instance.iThemaIdx = MonoSingleton<BM_cAppController>.Instance.BM_GetThemeNumFStage(MonoSingleton<BM_cAppController>.Instance.iSelStageNum);
                                        }
                                    }
                                    else
                                    {
                                        // Backward from scene 0 wraps to scene 2. Otherwise the
                                        // scene steps back, and the selected stage becomes its end
                                        // stage plus the same 160 step.
                                        if (MonoSingleton<BM_cAppController>.Instance.iWldSceneNum == 0)
                                        {
                                            MonoSingleton<BM_cAppController>.Instance.iWldSceneNum = 2;
                                            MonoSingleton<BM_cAppController>.Instance.iSelStageNum = MonoSingleton<BM_cAppController>.Instance.m_sWorldManager[MonoSingleton<BM_cAppController>.Instance.iWldSceneNum-1].iThmEndStageNum;
                                            MonoSingleton<BM_cSceneController>.Instance.iThemaIdx = MonoSingleton<BM_cAppController>.Instance.BM_GetThemeNumFStage(MonoSingleton<BM_cAppController>.Instance.iSelStageNum);
                                        }
                                        else
                                        {
                                            MonoSingleton<BM_cAppController>.Instance.iWldSceneNum--;
                                            MonoSingleton<BM_cAppController>.Instance.iSelStageNum = MonoSingleton<BM_cAppController>.Instance.m_sWorldManager[MonoSingleton<BM_cAppController>.Instance.iWldSceneNum].iThmEndStageNum + ( (MonoSingleton<BM_cSceneController>.Instance.iThemaIdx+1) / 8 * 160);
                                            MonoSingleton<BM_cSceneController>.Instance.iThemaIdx = MonoSingleton<BM_cAppController>.Instance.BM_GetThemeNumFStage(MonoSingleton<BM_cAppController>.Instance.iSelStageNum);
                                        }
                                    }

                                    // bMoveThema stays set while loading starts, so no second
                                    // click is taken.
                                    MonoSingleton<BM_cSceneController>.Instance.BM_GoLoading(BM_cSceneController.BM_eSceneState.eWORLDMAP);
                                }

                                bTouch = false;

                            }
                        }
                    }
                }
               
            }
            
            yield return null;
        }
    }
}
