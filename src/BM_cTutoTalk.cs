/*
 * Drives the tutorial dialogue overlay: it loads every stage's lines from the language table into
 * dictTutoData, types one line at a time into the left or right character's label, and controls a
 * pointing finger, a clipping mask and a description image. InitTutoTalkData must run after Awake
 * and before StartTutorialTalk, which looks lines up by stage number. StartTutorialTalk runs
 * TalkTween, and the flags bSkipText, bTalkEnd, bTalkPlaying and bWaitAction, shared with
 * BtnSkipTutoText and PlayFingerAnimation, move a line from typing to fully shown to closed. The
 * finger methods position, move, mirror and hide a single finger sprite.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class BM_cTutoTalk : MonoBehaviour {
	/// <summary> 튜토리얼 데이터 Dictionary </summary>
    public Dictionary<string, List<string>> dictTutoData;

    /// <summary>
    /// Handles for one speaking character: its body object, text label, blinking finger icon beside
    /// the text, and face sprite.
    /// </summary>
    public struct sTutoObjectSet
    {
        public GameObject goBody;
        public UILabel lbText;
        public UISprite sprFingerText;
        public UISprite sprFace;
    }

    /// <summary>
    /// The side currently speaking; it is a struct copy of _sLeft or _sRight, so the code compares
    /// sides through goBody.
    /// </summary>
    public sTutoObjectSet _sSelectedBody;
    private sTutoObjectSet _sLeft;
    private sTutoObjectSet _sRight;

    /// <summary>
    /// bTalkEnd is true while a finished line waits for a tap, bSkipText asks TalkTween to show the
    /// rest of the line at once, and bTalkPlaying is true from the start of a line until it is
    /// closed.
    /// </summary>
    private bool bTalkEnd = false;
    private bool bSkipText = false;
    private bool bSetFingerImg = false;
    private bool bTalkPlaying = false;

    private List<string> lTutorialText;

    private BoxCollider colClippingBox;
    private UI2DSprite cDescTextureImg;
    private UIPanel clipPanel;
    private UISprite sprFinger;

	#region 튜토리얼 대사 길이 고정값
    /// <summary>
    /// Number of lines each tutorial stage takes from language table 9, in stage order; stage 21
    /// takes none.
    /// </summary>
    readonly int[] TUTO_CNT_WORLD = {4, 2, 5, 7, 5, 3, 5, 3, 4, 4, 4, 6, 4, 5, 4, 5, 4, 2, 6, 1, 2, 0, 1, 1 };
	#endregion

    private void Awake()
    {
        bTalkEnd = false;
        dictTutoData = new Dictionary<string, List<string>>();

        _sLeft = new sTutoObjectSet();
        _sRight = new sTutoObjectSet();

        // Children of Tutorial_YunaImg are used by position: 0 is the left body, 1 the right body,
        // 2 the clip collider, 3 the description image and 4 the finger; the finger-text icon is
        // the third child of each TextBox.
        _sLeft.goBody = transform.FindChild("Tutorial_YunaImg").GetChild(0).gameObject;
        _sLeft.lbText = transform.FindChild("Tutorial_YunaImg").GetChild(0).FindChild("TextBox/lbTutoText").GetComponent<UILabel>();
        _sLeft.sprFingerText = transform.FindChild("Tutorial_YunaImg").GetChild(0).FindChild("TextBox").GetChild(2).GetComponent<UISprite>();
        _sLeft.sprFace = _sLeft.goBody.transform.GetChild(0).GetComponent<UISprite>();

        _sRight.goBody = transform.FindChild("Tutorial_YunaImg").GetChild(1).gameObject;
        _sRight.lbText = transform.FindChild("Tutorial_YunaImg").GetChild(1).FindChild("TextBox/lbTutoText").GetComponent<UILabel>();
        _sRight.sprFingerText = transform.FindChild("Tutorial_YunaImg").GetChild(1).FindChild("TextBox").GetChild(2).GetComponent<UISprite>();
        _sRight.sprFace = _sRight.goBody.transform.GetChild(0).GetComponent<UISprite>();

        bSkipText = false;

        colClippingBox = transform.FindChild("Tutorial_YunaImg").GetChild(2).GetComponent<BoxCollider>();
        cDescTextureImg = transform.FindChild("Tutorial_YunaImg").GetChild(3).GetComponent<UI2DSprite>();
        sprFinger = transform.FindChild("Tutorial_YunaImg").GetChild(4).GetComponent<UISprite>();
        // The first child of this object holds the clipping panel.
        clipPanel = transform.GetChild(0).GetComponent<UIPanel>();
    }

    private void OnEnable()
    {
        // Each enable starts with empty labels, hidden finger-text icons and no finger, whatever
        // the last session left behind.
        _sLeft.lbText.text = string.Empty;
        _sLeft.sprFingerText.gameObject.SetActive(false);

        _sRight.lbText.text = string.Empty;
        _sRight.sprFingerText.gameObject.SetActive(false);

        DisableFinger();
    }

    /// <summary>
    /// 게임 시작시 튜토리얼 데이터를 딕셔너리에 다 넣음
    /// </summary>
    public void InitTutoTalkData()
    {
        // iWordIndex walks language table 9 without resetting, so each stage reads the entries
        // right after those of the previous stage.
        int iWordIndex = 0;
        int iTutoStatge = 0;
        int iWordNum = 0;

        // Clearing first lets this run again without a duplicate-key exception from Add.
        dictTutoData.Clear();

        while(iTutoStatge < TUTO_CNT_WORLD.Length)
        {
            // Stage 19 skips one entry: stages 0 to 18 use entries 0 to 81 (4+2+...+6 = 82), entry
            // 82 is passed over, and stage 19 reads entry 83.
            if(iTutoStatge == 19) 
                iWordIndex++;

            List<string> lStr = new List<string>();

            for (;iWordNum < TUTO_CNT_WORLD[iTutoStatge]; iWordNum++)
            {
                // Stage 21 always stores an empty list; its count is already 0.
                if(iTutoStatge == 21) 
                    break;
                
                lStr.Add(MonoSingleton<BM_cAppController>.Instance.sLanguage[9][iWordIndex++].strOutString);
            }

            // Keys are stage numbers as strings, "0" to "23"; iWordNum is reset so the next stage
            // counts from zero.
            dictTutoData.Add((iTutoStatge++).ToString(), lStr);
            iWordNum = 0;
        }

        if(dictTutoData == null)
            dictTutoData = new Dictionary<string, List<string>>();
    }

    public void EnableUIButton(bool benable)
    {
        // Turns the tap area on or off; StartTutorialTalk always turns it back on.
        colClippingBox.enabled = benable;
    }

    /// <summary>
    /// A tap while typing asks TalkTween to show the full line, and a tap on a finished line clears
    /// bTalkEnd, which lets TalkTween close it. bTalkPlaying stays true until TalkTween's next
    /// frame, so ending a wait for an action takes one more tap, or outside code setting
    /// bWaitAction.
    /// </summary>
    public void BtnSkipTutoText()
    {
        if (!bTalkEnd)
        {
            if (!bSkipText)
            {
                bSkipText = true;
            }
        }
        else
        {
            bTalkEnd = false;
        }
        // A tap after the line has closed ends the wait for an action.
        if (!bTalkPlaying)
            bWaitAction = false;
    }

    public void SetClipPanel(Vector2 clipOffset, Vector2 clipSize, bool bReposition = false, bool bEnableGap = false)
    {
        MonoSingleton<BM_cAppController>.Instance.TextureMaskPanelControl(clipPanel, Vector2.zero, clipSize);
        // Turns a top-left offset into the panel centre: offset (100, 200) with size (300, 100)
        // gives (250, 150).
        Vector2 v2Pos = new Vector2(clipOffset.x + clipSize.x / 2, clipOffset.y - clipSize.y / 2);
        if (bReposition)
        {
            // Only x is scaled, by the screen width ratio and by a further 0.9 when bEnableGap is
            // set; EnableFinger and MoveFinger scale positions the same way.
            v2Pos.x *= MonoSingleton<BM_cAppController>.Instance.m_fScreenWRatio;
            if(bEnableGap)
            {
                v2Pos.x *= 0.9f;
            }
        }
        MonoSingleton<BM_cAppController>.Instance.TextureMaskPanelOffset(clipPanel, v2Pos);

        // Each texture and then the panel are turned off and on, so they go through their enable
        // step again under the new clip.
        UITexture[] textures = clipPanel.GetComponentsInChildren<UITexture>(true);
        for (int i = 0; i < textures.Length; i++)
        {
            textures[i].gameObject.SetActive(false);
            textures[i].gameObject.SetActive(true);
        }
        clipPanel.gameObject.SetActive(false);
        clipPanel.gameObject.SetActive(true);
    }

	/// <summary> 디스크립션 이미지 출력전 좌표 및 크기 세팅 후, 이미지 출력 </summary>
	public void SetDescTextureImg(Vector2 position, Vector2 size, Sprite sprite)
    {
        // Size is truncated to whole pixels; depth 120 sets the image's draw order among the NGUI
        // widgets.
        cDescTextureImg.sprite2D = sprite;
        cDescTextureImg.width = (int)size.x;
        cDescTextureImg.height = (int)size.y;
        cDescTextureImg.transform.localPosition = position;
        cDescTextureImg.depth = 120;
    }
	/// <summary> 디스크립션 이미지 끔 </summary>
	public void DisableDescTextureImg()
    {
        // Only the sprite is cleared; size, position and depth stay until the next
        // SetDescTextureImg.
        cDescTextureImg.sprite2D = null;
    }

    /// <summary>
    /// While true, StartTutorialTalk keeps waiting after the line is tapped closed; BtnSkipTutoText
    /// or outside code clears it.
    /// </summary>
    public bool bWaitAction = false;
	/// <summary> 튜토 테스트 : 튜토리얼 메세지 출력 코루틴 </summary>
	/// <param name="iTutorialIndex"> 대사 스테이지 번호 </param>
	/// <param name="iTalkNum"> 해당 대사 스테이지의 대사 행 번호 </param>
	/// <param name="iViewCharIndex"> 0이면 왼쪽 캐릭, 1이면 오른쪽 캐릭이 말함 </param>
	public IEnumerator StartTutorialTalk(int iTutorialIndex, int iTalkNum, int iViewCharIndex, Vector2 charPosition, bool bWaitAct = false)
    {
        // Needs InitTutoTalkData first; an unknown stage number or an out-of-range line number
        // throws.
        lTutorialText = dictTutoData[iTutorialIndex.ToString()];

        // Switching sides hides the other body; any index other than 0 or 1 keeps the previous
        // speaker.
        switch (iViewCharIndex)
        {
        case 0:
            if (_sSelectedBody.goBody != null && _sSelectedBody.goBody.Equals(_sRight.goBody))
            {
                _sSelectedBody.goBody.SetActive(false);
            }
            _sSelectedBody = _sLeft;
            break;
        case 1:
            if (_sSelectedBody.goBody != null && _sSelectedBody.goBody.Equals(_sLeft.goBody))
            {
                _sSelectedBody.goBody.SetActive(false);
            }
            _sSelectedBody = _sRight;
            break;
        }

        if (!_sSelectedBody.goBody.activeInHierarchy)
        {
            _sSelectedBody.goBody.SetActive(true);
        }

        _sSelectedBody.goBody.transform.localPosition = charPosition;


        // Re-enabled so a tap can reach BtnSkipTutoText even if EnableUIButton turned the tap area
        // off.
        colClippingBox.enabled = true;
        bWaitAction = bWaitAct;

        // Returns only after the line is fully typed and tapped closed.
        yield return StartCoroutine(TalkTween(lTutorialText[iTalkNum]));
        while (bWaitAction) 
        {
            yield return null;
        }
        // The label is cleared only once both the tap and any awaited action are done.
        _sSelectedBody.lbText.text = string.Empty;
    }

    #region 튜토리얼 손가락 관련
    public void EnableFinger(Vector2 v2Pos, bool bPlayAnimation = true, bool bReposition = false, bool bEnableGap = false)
    {
        if (!sprFinger.gameObject.activeInHierarchy)
        {
            sprFinger.gameObject.SetActive(true);
        }
        if (bReposition)
        {
            v2Pos.x *= MonoSingleton<BM_cAppController>.Instance.m_fScreenWRatio;
            if(bEnableGap)
            {
                v2Pos.x *= 0.9f;
            }
        }
        sprFinger.transform.localPosition = v2Pos;
        // Also resets the finger to its unmirrored rotation, without shifting it.
        RotFingerImg(0);
    }

    /// <summary>
    /// Style에 따른 손가락 이동( from, to 순서 주의 )
    /// Once	: Current position is the starting position
    /// Loop	: Jump to the starting position, and play to the end position. Jump back to the starting position and repeat
    /// PingPong: Play to the end position, and back to the starting position.
    /// </summary>
    public void MoveFinger(Vector2 from, Vector2 to, UITweener.Style style, float duration, bool bReposition = false, bool bEnableGap = false)
    {
        if(bReposition)
        {
            from.x *= MonoSingleton<BM_cAppController>.Instance.m_fScreenWRatio;
            to.x *= MonoSingleton<BM_cAppController>.Instance.m_fScreenWRatio;
            if(bEnableGap)
            {
                from.x *= 0.9f;
                to.x *= 0.9f;
            }
        }

        // Each call adds a new TweenPosition; StopFingerMove and DisableFinger destroy the one
        // GetComponent returns.
        TweenPosition tTween = sprFinger.gameObject.AddComponent<TweenPosition>();

        tTween.from = from;
        tTween.to = to;
        tTween.style = style;
        tTween.duration = duration;
        tTween.PlayForward();
    }

    public void StopFingerMove(Vector2 v2ResetPos)
    {
        // The tween leaves the finger wherever it stopped, so it is put back at v2ResetPos.
        Destroy(sprFinger.GetComponent<TweenPosition>());
        sprFinger.transform.localPosition = v2ResetPos;
    }

    public void SetFingerImg(int iIndex)
    {
        bSetFingerImg = true;

        // The sprite name comes from StrbString given the finger prefix and iIndex.
        sprFinger.spriteName = MonoSingleton<BM_cAppController>.Instance.StrbString("UI_Ingame_Finger_", iIndex);
    }

    /// <summary>
    /// Type 1 mirrors the finger about the Y axis, while type 0 and any other value leave it
    /// unrotated. With bReposition, a mirrored finger moves half its width to the right and an
    /// unmirrored one half its width to the left, so a width of 80 shifts it by 40.
    /// </summary>
    public void RotFingerImg(int iType, bool bReposition = false)
    {
        Vector3 rot = new Vector3(0f, 0f, 0f);

        switch(iType)
        {
        case 0:
            rot.Set(0f, 0f, 0f);
            break;
        case 1:
            rot.Set(0f, 180f, 0f);
            break;
        }

        sprFinger.transform.localRotation = Quaternion.Euler(rot);

        if(bReposition)
        {
            if (sprFinger.transform.localRotation.eulerAngles != Vector3.zero)
            {
                sprFinger.transform.localPosition += (Vector3.right * sprFinger.width) * 0.5f;
            }
            else
            {
                sprFinger.transform.localPosition -= (Vector3.right * sprFinger.width) * 0.5f;
            }
        }
    }

    public void DisableFinger()
    {
        // The sprite name is reset even when the finger is already hidden; the tween is destroyed
        // only if the finger was active.
        sprFinger.spriteName = "UI_Ingame_Finger_0";
        if (sprFinger.gameObject.activeInHierarchy)
        {
            sprFinger.gameObject.SetActive(false);
            Destroy(sprFinger.GetComponent<TweenPosition>());
        }
    }

	/// <summary> 출력후 반응형 손가락 애니 2번 1번 반복 </summary>
    public IEnumerator PlayFingerAnimation(UISprite sprite = null)
    {

        // Alternates frames 0 and 1 on the speaking side's finger-text icon, 0.2 s on frame 0 and
        // then 0.4 s on frame 1, until the watched sprite is hidden or the line is tapped closed.
        // The sprite argument only decides whose activity ends the loop; it defaults to the
        // finger.
        int iAnimIndex = 0;
        float fWatiSec = 0.0f;

        if (sprite == null)
        {
            sprite = sprFinger;
        }

        while (sprite.gameObject.activeInHierarchy)
        {
            if (!bTalkEnd)
            {
                yield break;
            }

            _sSelectedBody.sprFingerText.spriteName = MonoSingleton<BM_cAppController>.Instance.StrbString("UI_Ingame_Finger_", iAnimIndex);

            if (iAnimIndex == 0)
            {
                fWatiSec = 0.2f;
            }
            else
            {
                fWatiSec = 0.4f;
            }

            yield return new WaitForSeconds(fWatiSec);

            iAnimIndex++;

            if (iAnimIndex > 1)
            {
                iAnimIndex = 0;
            }
        }
    }
	#endregion

	/// <summary> 튜토리얼 한줄짜리 대사 출력 정보 </summary>
	/// <param name="strTalk"> 출력되는 대사 </param>
	private IEnumerator TalkTween(string strTalk)
    {
        string arCharTalk = strTalk;
        int iStringIdx = 0;
        StringBuilder strText = new StringBuilder();

        // Every line starts with all flags reset; bTalkPlaying stays true until the line is
        // closed.
        bTalkEnd = false;
        bSkipText = false;
        bTalkPlaying = true;

        while (iStringIdx < arCharTalk.Length)
        {
            // On skip, the rest of the line, tags included, is appended at once and shown after
            // the loop.
            if (bSkipText)
            {
                for (int i = iStringIdx; i < arCharTalk.Length; i++)
                {
                    strText.Append(arCharTalk[i]);
                }

                bTalkEnd = true;
                break;
            }
            // NGUI colour tags are copied whole and never shown half-typed: "[-]" is taken as 3
            // characters and any other tag as 8, like "[ff0000]", so a line must not end inside a
            // tag.
            if (arCharTalk[iStringIdx] == '[')
            {
                if (arCharTalk[iStringIdx + 1] == '-')
                {
                    for (int i = iStringIdx; i < iStringIdx + 3; i++)
                    {
                        strText.Append(arCharTalk[i]);
                    }
                    iStringIdx += 3;
                }
                else
                {
                    for (int i = iStringIdx; i < iStringIdx + 8; i++)
                    {
                        strText.Append(arCharTalk[i]);
                    }
                    iStringIdx += 8;
                }
            }
            else
            {
                strText.Append(arCharTalk[iStringIdx]);
                _sSelectedBody.lbText.text = strText.ToString();
                iStringIdx++;
            }
            // A tag also costs one 0.02 s step, with no visible change.
            yield return new WaitForSeconds(0.02f);
        }
        if (bSkipText)
        {
            _sSelectedBody.lbText.text = strText.ToString();
        }
        bTalkEnd = true;

        // With the line complete, the finger-text icon blinks until BtnSkipTutoText clears
        // bTalkEnd.
        _sSelectedBody.sprFingerText.gameObject.SetActive(true);
        StartCoroutine(PlayFingerAnimation(_sSelectedBody.sprFingerText));

        while (bTalkEnd)
        {
            yield return null;
        }
        _sSelectedBody.sprFingerText.gameObject.SetActive(false);
        bTalkPlaying = false;
    }

    public void BTN_SkipTutorial()
    {
        // 뒤로가기 버튼 막기
        MonoSingleton<BM_cAppController>.Instance.bPushBackButton = false;

        // The PVP scene uses a different message id for the confirmation; in both cases Yes calls
        // SkipTutorial, and the sound plays right after the box is requested.
        switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
        {
            case "0_PVP":
                MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(
              272, 274, null, BM_eMsgboxType.eMSG_YESNO, null,
              new ButtonCallback(() =>
              {
                  MonoSingleton<BM_cSceneController>.Instance.SkipTutorial();
              })
              ,null);
            break;

            default:
                MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(
              272, 273, null, BM_eMsgboxType.eMSG_YESNO, null,
              new ButtonCallback(() =>
              {
                  MonoSingleton<BM_cSceneController>.Instance.SkipTutorial();
              }),
              null);
            break;
        }

		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf (66);
    }

    /// <summary>
    /// 버튼 애니메이션 처리, Tween으로 간단한거 만들어서 처리해도 되지만 차후에 더 커질수 있는 기능이니 동일하게 Animation으로 처리
    /// </summary>
	public void UIButtonAni(GameObject go)
    {
        // Does nothing when there is no Animation, and does not restart Button_Ani while it is
        // still playing.
        if(go.GetComponent<Animation>() == null)
        {
            return;
        }

        if(go.GetComponent<Animation>().IsPlaying("Button_Ani"))
        {
            return;
        }
        go.GetComponent<Animation>().Play("Button_Ani");
    }
}
