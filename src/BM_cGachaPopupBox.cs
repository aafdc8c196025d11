/*
 * Runs the gacha result popup. StartGachaPopupBox fades in a modal, builds three particle effects
 * and picks a pool of character images from the current stage's theme. After the fade it starts
 * AutoRouletTexture, which flashes random pool images like a reel and then shows the actual result
 * through SetResultView. The public flags bSkipGachaView, bNextGacha, bEndGachaView and bEndGacha
 * are shared between that coroutine and the button handlers. Buttons can skip the spin, close the
 * popup, or request another draw that re-enters through BM_StartRevival.
 */
using UnityEngine;
using System.Collections;

public class BM_cGachaPopupBox : MonoBehaviour
{
	/// <summary>
	/// Packed result index, set by BM_GachaProcess and BM_StartRevival as character times five plus
	/// star minus one; ViewCharInfo passes it on unchanged.
	/// </summary>
	public int m_iGachaIndex;
	public bool bGachaview;

	int m_icharidx;
	[HideInInspector]
	int m_iStar;

	[HideInInspector]
	public bool bNextGacha;
	/// <summary>
	/// bSkipGachaView is raised by BTN_GachaSkip and polled at every reel step; bEndGachaView marks
	/// the result as shown, which lets BTN_CloseGacha destroy the popup at once; bEndGacha is only
	/// set by a full, unskipped spin.
	/// </summary>
	public bool bSkipGachaView;
	public bool bEndGachaView;
	public bool bEndGacha;

	/// <summary>
	/// Pool of character image indices the reel draws from; it only decides the pictures flashed
	/// while spinning, never the result.
	/// </summary>
	int[] ar_CharIndex;

	GameObject goGachaProcessParticle;
	GameObject goGachaBigSuccessParticle;
	GameObject goGachaSmallSuccessParticle;

	public GameObject goModal;
	public GameObject goBottleView;
	public GameObject goResultView;
	public GameObject goRevivalButton;
	public GameObject goOkayButton;
	public UILabel lbGachaValue;
	public UISprite sprGachaTemporary;
	public UITexture cCharTexture;
	public BM_cCharacterInfoUI cInfoUI;
	TweenAlpha cTa;

	/// <summary>
	/// Set by BTN_CloseGacha; the spin coroutine reads it after its bNextGacha wait to decide
	/// whether to destroy the popup.
	/// </summary>
	bool bCheck;

	/// <summary>
	/// Entry point: stores the result, fades in the modal, builds the particles and the reel pool,
	/// then delays the spin by the fade's duration via InvokeInit.
	/// </summary>
	public void StartGachaPopupBox(int icharidx, int iStar)
	{
		m_icharidx = icharidx;
		m_iStar = iStar;

		goModal.SetActive(true);
		cTa = goModal.GetComponent<TweenAlpha>();
		cTa.PlayForward();

		// Each effect gets a sorting order one below its panel, is parented at the panel's origin
		// (or 155 units up for the two result effects) and starts inactive until the spin toggles
		// it.
		goGachaProcessParticle = (GameObject)Instantiate(MonoSingleton<BM_cAppController>.Instance.ParticleObject(7,
          goBottleView.GetComponent<UIPanel>().sortingOrder - 1));
		goGachaProcessParticle.transform.parent = goBottleView.transform;
		goGachaProcessParticle.transform.localPosition = Vector3.zero;
		goGachaProcessParticle.SetActive(false);

		goGachaBigSuccessParticle = (GameObject)Instantiate(MonoSingleton<BM_cAppController>.Instance.ParticleObject(6,
          goResultView.GetComponent<UIPanel>().sortingOrder - 1));
		goGachaBigSuccessParticle.transform.parent = goResultView.transform;
		goGachaBigSuccessParticle.transform.localPosition = Vector3.up * 155.0f;
		goGachaBigSuccessParticle.SetActive(false);

		goGachaSmallSuccessParticle = (GameObject)Instantiate(MonoSingleton<BM_cAppController>.Instance.ParticleObject(5,
          goResultView.GetComponent<UIPanel>().sortingOrder - 1));
		goGachaSmallSuccessParticle.transform.parent = goResultView.transform;
		goGachaSmallSuccessParticle.transform.localPosition = Vector3.up * 155.0f;
		goGachaSmallSuccessParticle.SetActive(false);

		int iThemeNum = MonoSingleton<BM_cAppController>.Instance.BM_GetThemeNumFStage(
          MonoSingleton<BM_cAppController>.Instance.iProgressStageNum);

		// Each theme from one to ten extends the previous list, from 15 entries for theme 1 up to
		// 26 for theme 10; any other theme value leaves ar_CharIndex as it was.
		switch(iThemeNum + 1)
		{
		case 1:
			ar_CharIndex = new int[] { 1, 2, 3, 4, 5, 7, 8, 9, 10, 11, 12, 13, 14, 15, 27 };
			break;
		case 2:
			ar_CharIndex = new int[] { 1, 2, 3, 4, 5, 7, 8, 9, 10, 11, 12, 13, 14, 15, 27, 16, 17 };
			break;
		case 3:
			ar_CharIndex = new int[] { 1, 2, 3, 4, 5, 7, 8, 9, 10, 11, 12, 13, 14, 15, 27, 16, 17, 18 };
			break;
		case 4:
			ar_CharIndex = new int[] { 1, 2, 3, 4, 5, 7, 8, 9, 10, 11, 12, 13, 14, 15, 27, 16, 17, 18, 6 };
			break;
		case 5:
			ar_CharIndex = new int[] { 1, 2, 3, 4, 5, 7, 8, 9, 10, 11, 12, 13, 14, 15, 27, 16, 17, 18, 6, 20 };
			break;
		case 6:
			ar_CharIndex = new int[] { 1, 2, 3, 4, 5, 7, 8, 9, 10, 11, 12, 13, 14, 15, 27, 16, 17, 18, 6, 20, 21 };
			break;
		case 7:
			ar_CharIndex = new int[] { 1, 2, 3, 4, 5, 7, 8, 9, 10, 11, 12, 13, 14, 15, 27, 16, 17, 18, 6, 20, 21, 22, 26 };
			break;
		case 8:
			ar_CharIndex = new int[] { 1, 2, 3, 4, 5, 7, 8, 9, 10, 11, 12, 13, 14, 15, 27, 16, 17, 18, 6, 20, 21, 22, 26, 24 };
			break;
		case 9:
			ar_CharIndex = new int[] { 1, 2, 3, 4, 5, 7, 8, 9, 10, 11, 12, 13, 14, 15, 27, 16, 17, 18, 6, 20, 21, 22, 26, 24, 23 };
			break;
		case 10:
			ar_CharIndex = new int[] { 1, 2, 3, 4, 5, 7, 8, 9, 10, 11, 12, 13, 14, 15, 27, 16, 17, 18, 6, 20, 21, 22, 26, 24, 23, 25 };
			break;
		}

		// The delay matches the modal fade, so the reel starts only once the backdrop is fully
		// shown.
		Invoke("InvokeInit", cTa.duration);
	}
	/// <summary>
	/// Clears the flags and hides any effect left from an earlier run before the spin coroutine
	/// starts.
	/// </summary>
	void InvokeInit()
	{
		bNextGacha = false;
		bSkipGachaView = false;
		bEndGachaView = false;
		bEndGacha = false;
		if (goGachaSmallSuccessParticle.activeSelf)
			goGachaSmallSuccessParticle.SetActive(false);

		if (goGachaBigSuccessParticle.activeSelf )
			goGachaBigSuccessParticle.SetActive(false);

		if (goGachaProcessParticle.activeSelf)
			goGachaProcessParticle.SetActive(false);
		StartCoroutine( BM_GachaProcess() );
	}
	public IEnumerator BM_GachaProcess()
	{
		// For example character 3 with 2 stars gives 3*5+1 = 16; SetResultView recovers the image
		// as 16/5 = 3 and reads the rank from entry 16.
		m_iGachaIndex = m_icharidx * 5 + (m_iStar - 1);

		yield return StartCoroutine(AutoRouletTexture(m_iGachaIndex));
	}
	public void ViewCharInfo()
	{
		cInfoUI.gameObject.SetActive(true);
		cInfoUI.GetComponent<Animation>().Play("Popup_open");

		cInfoUI.bHaveCharacter = true;
		cInfoUI.BM_SetCharInfoData(m_iGachaIndex, false, false);
	}
	public void CloseCharInfo()
	{
		StartCoroutine(CloseCharInfoRoutine());
	}
	IEnumerator CloseCharInfoRoutine()
	{
		cInfoUI.GetComponent<Animation>().Play("Popup_closed");
		// Waits the close clip's length plus 0.1 seconds so the animation finishes before the
		// object is hidden.
		yield return new WaitForSeconds(cInfoUI.GetComponent<Animation>()["Popup_closed"].length + 0.1f);
		cInfoUI.gameObject.SetActive(false);
	}

	//긁어서 릴처럼 텍스쳐 돌리기 
	public IEnumerator AutoRouletTexture(int iCharIndex)
	{
		// Flags are reset here too because BM_StartRevival reaches this coroutine without going
		// through InvokeInit.
		bNextGacha = false;
		bSkipGachaView = false;
		bEndGachaView = false;
		bEndGacha = false;

		goBottleView.SetActive(true);
		goResultView.SetActive(false);

		// Twenty reel frames whose wait shrinks from 0.1 toward 0.04 seconds, so the spin appears
		// to speed up.
		int iShowCount = 20;
		float fTime = 0.1f;
		int iCnt = 0;

		goGachaProcessParticle.SetActive(true);

		Animation bottleAnim = goBottleView.transform.FindChild("UI_Gacha_Bottle_Bottom/UI_Gacha_Bottle_Body").GetComponent<Animation>();
		Animation capAnim = goBottleView.transform.FindChild("UI_Gacha_Bottle_Bottom/UI_Gacha_Bottle_Body/UI_Gacha_Bottle_Cap").GetComponent<Animation>();
		bottleAnim.Play("Gacha_Body");
		capAnim.Play("Gacha_Cap");

		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(78, 0f, false);

		while ( iCnt < iShowCount )
		{
			// A skip jumps straight to the result; this branch never sets bEndGacha, and it waits
			// on bNextGacha before restoring the bottle view and ending.
			if (bSkipGachaView)
			{
				goGachaProcessParticle.SetActive(false);
				StartCoroutine(MonoSingleton<BM_cAppController>.Instance.BM_CreateUIParticle(11, transform,
					0f, 0f, 0f, goBottleView.GetComponent<UIPanel>().sortingOrder + 1, 0.5f, 5));

				yield return new WaitForSeconds(0.1f);
				goBottleView.SetActive(false);
				goResultView.SetActive(true);
				SetResultView(iCharIndex);
				bEndGachaView = true;

				while (!bNextGacha)
				{
					yield return null;
				}

				goBottleView.SetActive(true);
				goResultView.SetActive(false);
				goRevivalButton.transform.localScale = Vector3.one;

				if (bCheck)
					Destroy(this.gameObject);

				yield break;
			}

			// Random.Range with ints excludes the upper bound, so iRnd is always a valid index
			// into the pool.
			int iRnd = Random.Range(0, ar_CharIndex.Length);

			cCharTexture.mainTexture = MonoSingleton<BM_cAppController>.Instance.sprCharImage[ar_CharIndex[iRnd]].texture;

			iCnt++;

			// Lerp from 0.1 to 0.04 by iCnt/20: the first wait is 0.097 s, the tenth 0.07 s and
			// the last 0.04 s.
			float waitTime = Mathf.Lerp(
				fTime,
				0.4f * fTime,
				(float)iCnt / (float)iShowCount);

			yield return new WaitForSeconds(waitTime);
		}

		// After the last frame the looping effect is swapped for a one-off burst, and 0.1 s later
		// the result view replaces the bottle.
		goGachaProcessParticle.SetActive(false);
		StartCoroutine(MonoSingleton<BM_cAppController>.Instance.BM_CreateUIParticle(11, transform,
			0f, 0f, 0f, goBottleView.GetComponent<UIPanel>().sortingOrder + 1, 0.5f, 5));

		yield return new WaitForSeconds(0.1f);

		goBottleView.SetActive(false);
		goResultView.SetActive(true);
		goRevivalButton.transform.localScale = Vector3.one;

		SetResultView(iCharIndex);
		bEndGachaView = true;
		bEndGacha = true;

		// The revival button appears only for gacha types up to 2; SetResultView hides it for
		// higher types.
		if(MonoSingleton<BM_cAppController>.Instance.m_iNetGaChaType <= 2)
			goRevivalButton.SetActive(true);

		while (!bNextGacha )
		{
			yield return null;
		}


		// When bCheck is set, the modal fades out for its full duration before the popup is
		// destroyed.
		if (bCheck)
		{
			cTa.PlayReverse();
			yield return new WaitForSeconds(cTa.duration);
			Destroy(this.gameObject);
		}
	}
	/// <summary>
	/// Fills the result panel: the image from the character part of the packed index (iCharIndex /
	/// 5), the rank from the full index, a price label by gacha kind, a name from a language
	/// template and an effect chosen by rank.
	/// </summary>
	void SetResultView(int iCharIndex)
	{
		goResultView.transform.FindChild("CharTexture/CharTexture").GetComponent<UITexture>().mainTexture =
			MonoSingleton<BM_cAppController>.Instance.sprCharImage[iCharIndex / 5].texture;
		goResultView.transform.FindChild("lbGachaMent").GetComponent<UILabel>().text
			= MonoSingleton<BM_cAppController>.Instance.sLanguage[10][9].strOutString;
		goResultView.transform.FindChild("lbSkillGradeAfter").GetComponent<UILabel>().text
			= MonoSingleton<BM_cAppController>.Instance.sCharacterStatus[iCharIndex].iRank.ToString();

		string sCharName = MonoSingleton<BM_cAppController>.Instance.sLanguage[10][8].strOutString;

		BM_cShopUI shopUI = MonoSingleton<BM_cAppController>.Instance.cShopUIObject;
		// Normal gacha shows the spring count from shop entry 0 with the gold icon; otherwise the
		// gem count from shop entry 1 with the diamond icon.
		if(shopUI.bGachaNormal)
		{
			lbGachaValue.text = MonoSingleton<BM_cAppController>.Instance.m_asShopData[0].iSpringCount.ToString();
			sprGachaTemporary.spriteName = "UI_Lobby_Top_Gold";
		} else
		{
			lbGachaValue.text = MonoSingleton<BM_cAppController>.Instance.m_asShopData[1].iGemCount.ToString();
			sprGachaTemporary.spriteName = "UI_Lobby_Top_Diamond";
		}

		if (MonoSingleton<BM_cAppController>.Instance.m_iNetGaChaType > 2)
			goRevivalButton.SetActive(false);

		//#11
		if (sCharName.Contains("#11"))
		{
			// The template's #11 token is replaced by the character's name, and the [4a4a4a] color
			// tag is removed from the result.
			sCharName = sCharName.Replace("#11", MonoSingleton<BM_cAppController>.Instance.BM_GetCharName(iCharIndex));

			//hideMark 수정 
			if (sCharName.Contains("[4a4a4a]"))
				sCharName = sCharName.Replace("[4a4a4a]", string.Empty);
		}

		goResultView.transform.FindChild("lbName").GetComponent<UILabel>().text = sCharName;

		// Ranks 1 to 3 show the small success effect and 4 to 5 the big one; any other rank shows
		// neither.
		switch (MonoSingleton<BM_cAppController>.Instance.sCharacterStatus[iCharIndex].iRank)
		{
		case 1:
		case 2:
		case 3:
			goGachaSmallSuccessParticle.SetActive(true);
			break;
		case 4:
		case 5:
			goGachaBigSuccessParticle.SetActive(true);
			break;
		}

		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(77, 0f, false);
	}

	#region 버튼 모음
	/// <summary>
	/// Plays the button press animation through the scene's UI controller; scenes other than these
	/// three do nothing.
	/// </summary>
	public void BTN_SkipBtnAnim(GameObject go)
	{
		switch(MonoSingleton<BM_cAppController>.Instance.strSceneName)
		{
		case "0_Lobby":
		case "0_World_Map":
			MonoSingleton<BM_cUIController>.Instance.UIButtonAni(go);
			break;
		case "0_PVP":
			FindObjectOfType<BM_cUIPVPController>().UIButtonAni(go);
			break;
		}

	}
	public void BTN_GachaSkip()
	{
		bSkipGachaView = true;
	}
	/// <summary>
	/// Hides every effect and sets bCheck; if the result is already shown the popup is destroyed at
	/// once, otherwise the running spin coroutine destroys it after its bNextGacha wait.
	/// </summary>
	public void BTN_CloseGacha()
	{

		if (goGachaSmallSuccessParticle.activeSelf)
			goGachaSmallSuccessParticle.SetActive(false);

		if (goGachaBigSuccessParticle.activeSelf)
			goGachaBigSuccessParticle.SetActive(false);

		if (goGachaProcessParticle.activeSelf)
			goGachaProcessParticle.SetActive(false);

		bCheck = true;
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66, 0f, false);

		if (bEndGachaView)
		{
			MonoSingleton<BM_cAppController>.Instance.bPushBackButton = false;

			Destroy(this.gameObject);
			return;
		}
		
	}

	/// <summary>
	/// Sends a check request and, in its callback, a new shop gacha request with 1 for normal gacha
	/// or 2 otherwise.
	/// </summary>
	public void BTN_GachaRevival()
	{
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(66, 0f, false);

		MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eCHKBIT2_REQ, 0, 0, new NetworkCallback(() =>
		{
			if (MonoSingleton<BM_cAppController>.Instance.cShopUIObject.bGachaNormal)
				MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eSHOP_GACHA_REQ, 1, 0);
			else
				MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eSHOP_GACHA_REQ, 2, 0);
		}));
	}

	/// <summary>
	/// Restarts the spin for a new result. After a skipped spin bEndGacha is still false, so
	/// raising bNextGacha lets that coroutine restore the bottle view and exit; after a full spin
	/// the flag is left alone. The packed index is computed the same way BM_GachaProcess does.
	/// </summary>
	public void BM_StartRevival(int icharidx, int iStar)
	{
		if (!bEndGacha)
			bNextGacha = true;

		if (goGachaSmallSuccessParticle.activeSelf)
			goGachaSmallSuccessParticle.SetActive(false);

		if (goGachaBigSuccessParticle.activeSelf)
			goGachaBigSuccessParticle.SetActive(false);

		if (goGachaProcessParticle.activeSelf)
			goGachaProcessParticle.SetActive(false);

		m_icharidx = icharidx;
		m_iStar = iStar;
		m_iGachaIndex = m_icharidx * 5 + (m_iStar - 1);

		StartCoroutine(BM_GachaProcess());
	}
	#endregion
}
