/*
 * Holds the controller's scene, particle-slot and sound-index constants, plus helpers that run
 * against the live scene. BM_SetUIResolution picks a scene by strSceneName and stretches the x
 * positions of fixed UI children by m_fScreenWRatio. SetUIInput builds or reuses one text-input
 * object in cUiInput and wires its change and submit handlers. SubmitInputText and DestroyUIInput
 * work on that same object afterwards. The tutorial methods reset the tutorial fields, save
 * progress and park the shared goTutoObject under this controller.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;





public partial class BM_cAppController : MonoSingleton<BM_cAppController> {
	

	////////////////////////////////////////////////////////////
	// ** Common ENUM, Variables and Callbacks
	////////////////////////////////////////////////////////////

	public enum BM_eScene
	{
		eLOBBY = 0,
		eWORLDMAP,
		eLOADING,
		eGAME,	
	}

	/// <summary>
	/// World map scenes, as iWldSceneNum counts them.
	/// </summary>
	public enum BM_WORLDSCENENUM
	{
		SAGA = 0,
		POP,
	}

	/// <summary>
	/// Slots of goUIEffect, for BM_CreateUIParticle.
	/// </summary>
	public enum BM_eParticleKind
	{
		STAGESTART = 3,		// Eff_003_Stageinfo_HeartUse
	}

	/// <summary>
	/// Effect sound indexes for BM_PlaySoundEf: below START_SND_EF_LAN an m_asndEf clip, from it on
	/// a voice of the chosen language.
	/// </summary>
	public static class BM_SOUNDLIST_SE
	{
		public const int TOUCH = 66;
		public const int OPENWINDOW = 67;
		public const int OPENWORLD = 70;
		public const int OPENWORLD2 = 419;
		/// <summary>
		/// STAGESTART and GAMESTART share index 403, so both play the same effect.
		/// </summary>
		public const int STAGESTART = 403;
		public const int GAMESTART = 403;
	}

	public static class eSOUNDEFFECT
	{
		public const int CHAR_SMALL_BOMB = 23;
		public const int CHAR_THUNDER = 56;
		public const int CHAR_CRASH = 62;
		public const int ALL_COUNTDOWN = 68;
		public const int CHAR_SKILL = 81;
	}

	/// <summary>
	/// Each position is multiplied in place, so a second call compounds: with a ratio of 1.2, a
	/// child at x=100 moves to 120, then to 144. Scene names not matched below change nothing.
	/// </summary>
	public void BM_SetUIResolution()
	{
		switch( strSceneName)
		{
		case "0_Lobby" :
		case "0_World_Map" :
			Vector3 v;
			GameObject childPanel = MonoSingleton<BM_cUIController>.Instance.transform.FindChild( "UI_Top").gameObject;
			for( int i = 0; i < childPanel.transform.childCount; i++)
			{
				v = childPanel.transform.GetChild(i).transform.localPosition;
				v.x *= m_fScreenWRatio;
				childPanel.transform.GetChild(i).transform.localPosition = v;
			}

			// Reads the fourth child of UI_Top, so UI_Top needs at least four children. That child
			// was already moved by the loop above; its own children are then spread in its local
			// space too.
			for( int i = 0; i < childPanel.transform.GetChild(3).transform.childCount; i++)
			{
				v = childPanel.transform.GetChild(3).transform.GetChild(i).transform.localPosition;
				v.x *= m_fScreenWRatio;
				childPanel.transform.GetChild(3).transform.GetChild(i).transform.localPosition = v;
			}

			childPanel = MonoSingleton<BM_cUIController>.Instance.transform.FindChild( "UI_Bottom").gameObject;
			for( int i = 0; i < childPanel.transform.childCount; i++)
			{
				v = childPanel.transform.GetChild(i).transform.localPosition;
				v.x *= m_fScreenWRatio;
				childPanel.transform.GetChild(i).transform.localPosition = v;
			}
			break;	  

		// Only the first two groups under UI_Buttons and the first child of NetCheck are scaled.
		case "0_PVP" :
			BM_cUIPVPController cPVP = FindObjectOfType<BM_cUIPVPController>();
			childPanel = cPVP.transform.FindChild("UI_Buttons").gameObject;

			for( int i = 0; i < childPanel.transform.GetChild(0).transform.childCount; i++)
			{
				v = childPanel.transform.GetChild(0).transform.GetChild(i).transform.localPosition;
				v.x *= m_fScreenWRatio;
				childPanel.transform.GetChild(0).transform.GetChild(i).transform.localPosition = v;
			}

			childPanel = cPVP.transform.FindChild( "NetCheck").gameObject;
			v = childPanel.transform.GetChild(0).transform.localPosition;
			v.x *= m_fScreenWRatio;
			childPanel.transform.GetChild(0).transform.localPosition = v;

			// Looked up again because childPanel was pointed at NetCheck in between.
			childPanel = cPVP.transform.FindChild("UI_Buttons").gameObject;

			for( int i = 0; i < childPanel.transform.GetChild(1).transform.childCount; i++)
			{
				v = childPanel.transform.GetChild(1).transform.GetChild(i).transform.localPosition;
				v.x *= m_fScreenWRatio;
				childPanel.transform.GetChild(1).transform.GetChild(i).transform.localPosition = v;
			}
			break;

		case "0_InGame" :
			// A positive m_iPVPStage leaves the in-game layout as it is.
			if(MonoSingleton<BM_cGameController>.Instance.m_iPVPStage > 0)
			{

			}
			else
			{
				childPanel = MonoSingleton<BM_cUI_Ingame>.Instance.transform.FindChild("Ingame_UI/TimeAttack/Ingame_Top_Back_Def").gameObject;

				for( int i = 0; i < childPanel.transform.childCount; i++)
				{
					v = childPanel.transform.GetChild(i).transform.localPosition;
					// The top bars use an extra factor: with a ratio of 1.2 and SCREEN_RATIO_GAPW
					// of 1.1, x=100 becomes 132. The bottom bars and UserInfo below use the ratio
					// alone.
					v.x *= m_fScreenWRatio * SCREEN_RATIO_GAPW;
					childPanel.transform.GetChild(i).transform.localPosition = v;
				}

				childPanel = MonoSingleton<BM_cUI_Ingame>.Instance.transform.FindChild("Ingame_UI/Default/Ingame_Top_Back_Def").gameObject;

				for( int i = 0; i < childPanel.transform.childCount; i++)
				{
					v = childPanel.transform.GetChild(i).transform.localPosition;
					v.x *= m_fScreenWRatio * SCREEN_RATIO_GAPW;
					childPanel.transform.GetChild(i).transform.localPosition = v;
				}

				childPanel = MonoSingleton<BM_cUI_Ingame>.Instance.transform.FindChild("Ingame_UI/Ingame_Setting").gameObject;
				// Ingame_Setting itself is moved, not its children.
				v = childPanel.transform.localPosition;
				v.x *= m_fScreenWRatio * SCREEN_RATIO_GAPW;
				childPanel.transform.localPosition = v;

				childPanel = MonoSingleton<BM_cUI_Ingame>.Instance.transform.FindChild("Ingame_UI/TimeAttack/Ingame_BotSetting_Def").gameObject;

				for( int i = 0; i < childPanel.transform.childCount; i++)
				{
					v = childPanel.transform.GetChild(i).transform.localPosition;
					v.x *= m_fScreenWRatio;
					childPanel.transform.GetChild(i).transform.localPosition = v;
				}

				childPanel = MonoSingleton<BM_cUI_Ingame>.Instance.transform.FindChild("Ingame_UI/Default/Ingame_BotSetting_Def").gameObject;

				for( int i = 0; i < childPanel.transform.childCount; i++)
				{
					v = childPanel.transform.GetChild(i).transform.localPosition;
					v.x *= m_fScreenWRatio;
					childPanel.transform.GetChild(i).transform.localPosition = v;
				}

				childPanel = MonoSingleton<BM_cUI_Ingame>.Instance.transform.FindChild("Ingame_UI/UI_Top_Items/UserInfo").gameObject;

				for( int i = 0; i < childPanel.transform.childCount; i++)
				{
					v = childPanel.transform.GetChild(i).transform.localPosition;
					v.x *= m_fScreenWRatio;
					childPanel.transform.GetChild(i).transform.localPosition = v;
				}
			}

			break;
		}
	}

	public enum eKeyInputType
	{
		eINPUT_NICKNAME_START = 0,
		eINPUT_NICKNAME_SETTING,
	}

	public delegate void onInputFinished( eKeyInputType eType, string value);

	/// <summary>
	/// One input object serves every label. A null label returns before anything is created or
	/// moved, and later calls only retarget the existing object.
	/// </summary>
	public void SetUIInput( int iInputType = 0, string strDefault = "", UILabel lbTarget = null)
	{
		if( lbTarget == null)
			return;
		
		if( cUiInput == null)
		{
			GameObject tempObj = new GameObject("InputText");
			cUiInput = tempObj.AddComponent<UIInput>();
			cUiInput.gameObject.AddComponent<BoxCollider>();			
		}

		// The input sits at its new parent's origin, not at the label's own position.
		cUiInput.transform.parent = lbTarget.transform.parent;
		cUiInput.transform.localPosition = Vector3.zero;
		cUiInput.label = lbTarget;

		// The collider takes the label's size so that clicks on the label area reach the input.
		cUiInput.GetComponent<BoxCollider>().size = new Vector3( cUiInput.label.width, cUiInput.label.height,0);

		cUiInput.value = strDefault;

		// Layer 5 is Unity's built-in UI layer.
		cUiInput.gameObject.layer = 5;
		// Old handlers are cleared before new ones are added, so repeated calls don't stack them.
		if( cUiInput.onChange.Count > 0)
			cUiInput.onChange.Clear();
		if( cUiInput.onChange.Count < 1)
		{
			// As the text changes, the label mirrors the value and the collider follows the
			// label's new size.
			EventDelegate.Add( cUiInput.onChange, delegate(){
				cUiInput.GetComponent<BoxCollider>().size = new Vector3( cUiInput.label.width, cUiInput.label.height,0);
				cUiInput.label.text = cUiInput.value;
			});
		}

		if( cUiInput.onSubmit.Count > 0)
			cUiInput.onSubmit.Clear();

		// Submitting deselects the field, which ends editing.
		EventDelegate.Add( cUiInput.onSubmit, delegate(){
			cUiInput.isSelected =false;
			switch(iInputType)
			{
			case( (int)eKeyInputType.eINPUT_NICKNAME_START) :
				break;

			}
		});
	}

	/// <summary>
	/// Needs a prior SetUIInput with a label, since cUiInput is read without a null check. Submit
	/// runs the handlers set there.
	/// </summary>
	public void SubmitInputText()
	{
		cUiInput.Submit();
	}

	/// <summary>
	/// Destroy takes effect at the end of the frame. Afterwards Unity's null comparison treats
	/// cUiInput as null, so the next SetUIInput builds a new object.
	/// </summary>
	public void DestroyUIInput()
	{
		// This is a collider on the label itself; the input's own collider goes with its game
		// object.
		if( cUiInput != null && cUiInput.label.GetComponent<BoxCollider>() != null)
			Destroy( cUiInput.label.GetComponent<BoxCollider>());
		
		if( cUiInput != null)
			Destroy( cUiInput.gameObject);
	}
	
	/// <summary>
	/// Runs only under the Android player, through the UnityPlayer current activity, which is kept
	/// in curActivity.
	/// </summary>
	public void BM_AndroidJavaCall( int iKind)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		curActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");

		curActivity.Call("JNICallUnity_CheckPermission",new object[]{0, string.Empty});
		// The result is read back with a second call, so it must follow the check call above.
		int iPermission = curActivity.Call<int>("JNICallUnityGetReturn");
		// The permission value is shown as both the title and the text.
		OpenMsgBox( iPermission.ToString(), iPermission.ToString(), BM_eMsgboxType.eMSG_OK);
	}

	////////////////////////////////////////////////////////////
	// ** Tutorial
	////////////////////////////////////////////////////////////
	/// <summary>
	/// Clears the running tutorial's state and puts its mask object away; the tutorial index goes
	/// back to 0, so a finished tutorial is saved (BM_TutorialSaveData) before this.
	/// </summary>
	public void BM_InitTuto()
	{
		m_bTutorial = false;
		m_bTutorialTouch = false;
		m_bTutorialTouchCheckTime = false;
		m_bTutorialReplay = false;
		m_bTutorialShow = false;
		m_iTutoIdx = 0;
		m_iTutoTalkIdx = 0;
		m_iTutoProgressCnt = 0;
		m_iTutoTouchProgressCnt = 0;
		m_iTutoCharIdx = 0;
		ReturnTutoObject();
	}

	/// <summary>
	/// Shows the tutorial mask and talk object over the current scene for the next step.
	/// </summary>
	public void InitStartTutorial()
	{
		goTutoObject.SetActive(true);
	}

	/// <summary>
	/// Marks tutorial iTutoIdx done and writes the tutorial record.
	/// </summary>
	public void BM_TutorialSaveData(int iTutoIdx)
	{
		// A 1 in aiTuto marks the tutorial done; an index outside the array throws before anything
		// is saved.
		sUserInfo.aiTuto[iTutoIdx] = 1;
		BM_cSaveData(DAT_TUTORIAL);
	}

	/// <summary>
	/// Parks the tutorial object under this controller, hidden, so it outlives scene changes.
	/// </summary>
	public void ReturnTutoObject()
	{
		// Setting a parent keeps the world pose, so the local position and scale are reset
		// afterwards to give a known placement.
		goTutoObject.transform.parent = base.transform;
		goTutoObject.transform.localPosition = Vector3.zero;
		goTutoObject.transform.localScale = Vector3.one;
		goTutoObject.SetActive(false);
	}
	
}
