/*
 * Handles taps on the two lobby books, which share one gate: the scene controller's bClickBook
 * flag. A first tap on the left book sets the flag and starts BM_NextScene. A first tap on the
 * right book sends a PVP entry check over the network, and BM_CompleteCheckPvp either clears the
 * flag or marks the right book and starts the same coroutine. BM_NextScene plays the camera, book
 * and shadow animations, waits for the book clip plus one second, and then loads the world map or
 * enters PVP. While bClickBook is set, a later tap skips the animation and changes scene at once.
 */
using System.Collections;
using UnityEngine;

public class BM_cSceneLobby : MonoBehaviour
{
	public enum BM_eSelectGameType
	{
		eNORMAL = 0,
		ePVP = 1,
	}

	public GameObject bookLeft;
	public GameObject bookRight;
	public BM_eSelectGameType eSelectType;

	/// <summary>
	/// These are static, so every instance shares them; the last Awake to run sets their values.
	/// </summary>
	public static GameObject bookLeftShadow;
	public static GameObject bookRightShadow;

	bool bIsPlayAnim	= false;
	bool bTutoTouch		= false;
	bool bRightBookTouch	= false;

	// Use this for initialization
	void Awake()
	{
		SetTargetThema();
		transform.FindChild("BookD/Book_idle/Render").GetComponent<SkinnedMeshRenderer>().GetComponent<Renderer>().sortingOrder = 20;

		// Each book camera's first child is taken as its shadow object; Awake throws if either
		// camera is missing.
		bookLeftShadow = GameObject.Find("Book_Camera_L").transform.GetChild(0).gameObject;
		bookRightShadow = GameObject.Find("Book_Camera_R").transform.GetChild(0).gameObject;
	}

	void SetTargetThema()
	{

		// Only the normal type sets the world map mode to lobby; the PVP type leaves it as it is.
		if(eSelectType == BM_eSelectGameType.eNORMAL)
		{
			MonoSingleton<BM_cSceneController>.Instance.eWorldmapType = BM_cSceneController.eWorldMapSetType.eLOBBY;
		}
	}


	void OnClick()
	{
		// point Map -> enter Stage
		if(MonoSingleton<BM_cSceneController>.Instance.bClickBook)
		{
			// Skipping to PVP needs both bRightBookTouch and an entry check result of 1; the left
			// book only goes ahead if the right book was not picked.
			if(this.gameObject.Equals(bookLeft) && (bRightBookTouch == false))
			{
				MonoSingleton<BM_cAppController>.Instance.iWldSceneNum = MonoSingleton<BM_cAppController>.Instance.BM_GetSceneNumFStage(MonoSingleton<BM_cAppController>.Instance.iProgressStageNum);
				MonoSingleton<BM_cSceneController>.Instance.BM_GoLoading(BM_cSceneController.BM_eSceneState.eWORLDMAP, true);
			}
			else if(this.gameObject.Equals(bookRight) && bRightBookTouch && MonoSingleton<BM_cAppController>.Instance.m_iCheckPvpEnter == 1)
			{
				// Change Bookleft Pvp Goto
				MonoSingleton<BM_cAppController>.Instance.BM_GoPvpNet();
			}

			return;
		}

		// During the tutorial only the left book works, and only at step 0, while bWaitAct is set,
		// on its first tap; that tap clears bWaitAct. The right book is ignored.
		if(MonoSingleton<BM_cAppController>.Instance.m_bTutorial)
		{
			if (this.gameObject.Equals(bookLeft))
			{
				if(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx != 0)
				return;
				else if(!MonoSingleton<BM_cSceneController>.Instance.bWaitAct)
				return;
				else if(bTutoTouch)
				return;

				MonoSingleton<BM_cSceneController>.Instance.bWaitAct	= false;
				bTutoTouch	= true;
			}

			if(this.gameObject.Equals(bookRight))
			return;
		}

		// Any open message box blocks book taps.
		if(MonoSingleton<BM_cAppController>.Instance.lMsgBox.Count > 0)
		return;

		// In the lobby, an open daily gift window or any open window mode also blocks taps.
		if(MonoSingleton<BM_cAppController>.Instance.strSceneName.Equals("0_Lobby"))
		{
			if(MonoSingleton<BM_cUIController>.Instance.goDailyGift.activeInHierarchy)
			return;
			else if(MonoSingleton<BM_cUIController>.Instance.eCurrentMode != BM_eWindowMode.eNOTOPENED)
			return;
		}

		// Play Animation -> Genrerate Popup
		if(this.gameObject.Equals(bookLeft))
		{
			MonoSingleton<BM_cSceneController>.Instance.bClickBook	= true;
			bRightBookTouch			= false;
			// bIsPlayAnim stops a second animation coroutine from starting while one is still
			// running.
			if(!bIsPlayAnim)
			StartCoroutine(BM_NextScene());
		}
		else if(this.gameObject.Equals(bookRight))
		{
			MonoSingleton<BM_cSceneController>.Instance.bClickBook	= true;

			if(!bIsPlayAnim)
			{
				if(MonoSingleton<BM_cAppController>.Instance.m_bConnectNetwork)
				{
					// The entry check coroutine runs only after the eCHKBIT2_REQ request reports
					// back.
					MonoSingleton<BM_cNetwork>.Instance.StartNetwork(BM_cNetwork._eNET_ProtocolType.eCHKBIT2_REQ, 0, 0, delegate()
					{
						StartCoroutine(MonoSingleton<BM_cAppController>.Instance.ChkPVPEnter(0));
					});
				}
				else
				{
					MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(182, 161, null, BM_eMsgboxType.eMSG_ONLYOK, null, delegate()
					{
						MonoSingleton<BM_cAppController>.Instance.SetSysPopup(false);
					});
					// When offline, the flag is cleared so the book can be tapped again after the
					// message.
					MonoSingleton<BM_cSceneController>.Instance.bClickBook = false;
				}
			}
		}
	}

	public void BM_CompleteCheckPvp()
	{
		// Only a check result of 1 moves on; any other value clears bClickBook and unlocks the
		// books.
		switch(MonoSingleton<BM_cAppController>.Instance.m_iCheckPvpEnter)
		{
			default:
			MonoSingleton<BM_cSceneController>.Instance.bClickBook	= false;
			break;

			case 1:
			bRightBookTouch = true;

			if(!bIsPlayAnim)
			StartCoroutine(BM_NextScene());
			break;
		}
	}

	IEnumerator BM_NextScene()
	{
		Animation childAnim = transform.FindChild("BookD/Book_idle").GetComponent<Animation>();
		Animation bookCamAnim = null;

		// The branch is chosen by the GameObject's name, not by the bookLeft and bookRight fields.
		if(this.gameObject.name.Equals("BookDP_L"))
		{
			bookCamAnim = GameObject.Find("Book_Camera_L").GetComponent<Animation>();
			bookCamAnim.Play("Lobby_camera_L");
			// Raising the camera depth puts this book camera above cameras that were at its old
			// depth.
			bookCamAnim.gameObject.GetComponent<Camera>().depth++;
			childAnim.Play("Book");
		}
		else if(this.gameObject.name.Equals("BookDP_R"))
		{
			bookCamAnim = GameObject.Find("Book_Camera_R").GetComponent<Animation>();
			bookCamAnim.Play("Lobby_camera_R");
			bookCamAnim.gameObject.GetComponent<Camera>().depth++;
			childAnim.Play("Book");
		}

		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(70);
		bIsPlayAnim = true;

		if(this.gameObject.name.Equals("BookDP_L"))
		{
			bookLeftShadow.GetComponent<Animation>().Play("Book_Shodow");
		}
		else if(this.gameObject.name.Equals("BookDP_R"))
		{
			GameObject.Find("Book_shadow_robby_R").GetComponent<Animation>().Play("Book_Shodow");
		}

		// For example, a 2.5 second Book clip gives a 3.5 second wait.
		yield return new WaitForSeconds(childAnim.GetClip("Book").length + 1.0f);
		bIsPlayAnim = false;

		// If the name matches neither book, no scene is loaded and only bIsPlayAnim is reset.
		if(this.gameObject.name.Equals("BookDP_L"))
		{
			MonoSingleton<BM_cAppController>.Instance.iWldSceneNum = MonoSingleton<BM_cAppController>.Instance.BM_GetSceneNumFStage(MonoSingleton<BM_cAppController>.Instance.iProgressStageNum);
			MonoSingleton<BM_cSceneController>.Instance.BM_GoLoading(BM_cSceneController.BM_eSceneState.eWORLDMAP, true);
		}
		else if(this.gameObject.name.Equals("BookDP_R"))
		{
			MonoSingleton<BM_cAppController>.Instance.BM_GoPvpNet();
		}
	}
}
