/*
 * Handles one reusable grid row for a friend. UpdateData binds a BM_cFriendItem to the row's
 * labels, portrait and heart button, and OnEnable binds it again when the row reappears. Asking
 * for a heart first runs a server check request, then calls the friend UI's BM_SedAskHeart. That
 * request's reply calls BM_cbNetAskHeart, which saves the data and hides the button.
 */
using UnityEngine;
using System;

public class BM_cReuseFriendItem : UIReuseScrollViewCell {
	public BM_cFriendItem cItem;

	public UITexture cPortrait;

	public UILabel lbRankNum;

	public UILabel lbUserName;

	public UILabel lbStageNum;

	public UISprite sprStageIcon;

	public GameObject goBtnAskHeart;

	public UILabel lbAskInviteState;

	UILabel lbPvpRank;
	UISprite sprPvpMedal;
	Transform trUserNameLb;

	/// <summary>
	/// Hides the PvP medal and its label; UpdateData never shows them again.
	/// </summary>
	void Awake() {
		sprPvpMedal = transform.FindChild("Slot_Bar/Base/User/pvprankMedal").GetComponent<UISprite>();
		lbPvpRank = sprPvpMedal.GetComponentInChildren<UILabel>(true);
		trUserNameLb = lbUserName.transform;

		sprPvpMedal.gameObject.SetActive(false);
		lbPvpRank.gameObject.SetActive(false);
	}

	/// <summary>
	/// Returns 0 when no item is bound.
	/// </summary>
	public override int Index {
		get {
			if (cItem == null) {
				return 0;
			}
			return cItem.Index;
		}
	}

	/// <summary>
	/// Uses the same 2 s Invoke guard as the friend UI's send-all, with a separate timer for each
	/// row.
	/// </summary>
	public void SendAskHeart() {
		if (MonoSingleton<BM_cAppController>.Instance.BM_CheckNetworkconnectMsgBox(true)) {
			return;
		}

		if (IsInvoking("CheckTouchNetDelay")) {
			return;
		}

		Invoke("CheckTouchNetDelay", 2f);

		MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eCHKBIT2_REQ, 0, 0, delegate() {
			MonoSingleton<BM_cUIController>.Instance.cFriendUI.BM_SedAskHeart(cItem);
		}, null, null, 0L, 0L, 0, 0L, null);
	}

	new void OnEnable() {
		UpdateData(cItem as IReuseCellData);
	}

	void CheckTouchNetDelay() {

	}

	/// <summary>
	/// Saves under the same data key that CreateItem loads before sorting, then marks the item as
	/// sent so a redraw keeps the button hidden.
	/// </summary>
	public void BM_cbNetAskHeart() {
		MonoSingleton<BM_cAppController>.Instance.BM_cSaveData("cmn10", false);
		cItem.iSendAskHeart = 1;

		goBtnAskHeart.SetActive(false);
	}

	public void PlayTouchAnim(GameObject goTouch) {
		MonoSingleton<BM_cUIController>.Instance.UIButtonAniQueue(goTouch);
	}

	/// <summary>
	/// Shows the stage as iMaxStageNum minus one, floored at zero, so 9 shows 8 and 0 shows 0. The
	/// heart button shows only when no heart has been sent yet and the account index is nonzero. A
	/// null or non-friend item leaves the widgets as they were.
	/// </summary>
	public override void UpdateData (IReuseCellData CellData) {
		cItem = CellData as BM_cFriendItem;
		if (cItem == null) {
			return;
		}

		int iValue = cItem.iMaxStageNum - 1;
		if (iValue < 0) {
			iValue = 0;
		}

		cPortrait.mainTexture = cItem.texUserFace;
		lbRankNum.enabled = true;
		lbStageNum.enabled = true;
		sprStageIcon.enabled = true;
		lbRankNum.text = cItem.iFriendRank.ToString();
		lbStageNum.text = iValue.ToString();
		lbUserName.text = cItem.strFriendUserName;

		lbAskInviteState.enabled = false;

		lbUserName.transform.localPosition = trUserNameLb.localPosition;

		goBtnAskHeart.SetActive(cItem.iSendAskHeart == 0 && cItem.lFriendAccount != 0);
	}

	public void OpenFriendUserInfo() {
		MonoSingleton<BM_cAppController>.Instance.cPVPUserInfo.cRankItem = cItem;
		MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eFRIENDS_INFO_REQ, 0, 0, null, null, null, cItem.lFriendAccount, 0L, 0, 0L, null);
	}
}
