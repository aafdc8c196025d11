/*
 * A base MonoBehaviour for windows that animate open and closed. On enable it makes sure an
 * Animation component holds the open and close clips, places the window according to the scene
 * name, and starts openWindow unless bOpenedByButton is false. openWindow lets a subclass run
 * BM_OpenWndAction first, then plays the open clip, waits for it to end and calls OnOpenAction. In
 * lobby and world map scenes it also shows the shared modal background and records eUIMode as the
 * controller's current mode. closeWindow plays the close clip and, in those scenes, fades the
 * modal background once no window mode is open. OnDisable drops the cached transform and
 * animation, so each enable fetches them again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


//---------------------------------------------------------------------------------------
//		Desc	:	base UI class
//---------------------------------------------------------------------------------------
public class BM_cUIBase : MonoBehaviour {
	/// <summary>
	/// Only eLOBBYORWORLDMAP changes openWindow's behaviour: it adds the extra modal layer and sets
	/// the current mode.
	/// </summary>
	public enum _eUILoadedScene
	{
		eNONE		=0,
		eLOBBYORWORLDMAP,
		eINGAME
	}

	// Backdrop kinds for BM_cUI_Ingame.OpenBgBlack; 0 is the plain one.
	public enum eResultType
	{
		eResultType_Bg = 1,
	}

	/// <summary>
	/// Written into BM_cUIController.eCurrentMode when the window opens with eLoadScene set to
	/// eLOBBYORWORLDMAP.
	/// </summary>
	public BM_eWindowMode						eUIMode;
	public _eUILoadedScene						eLoadScene	=_eUILoadedScene.eNONE;
	/// <summary>
	/// Both clips must be assigned before the first enable, because OnEnable reads their names.
	/// </summary>
	public AnimationClip						aclWndOpen		=null;
	public AnimationClip						aclWndClose		=null;
	
	/// <summary>
	/// When false, OnEnable still positions the window but skips openWindow, so neither the open
	/// clip nor the modal setup runs.
	/// </summary>
	public bool bOpenedByButton					=true;
	
	private Transform 							trThis;
	[System.NonSerialized] public Animation		cUIAnim;
	public GameObject modalCancel;
	public GameObject goBookL,goBookR;
	public GameObject goModal;
	
	protected virtual void Awake() {}
	
	/// <summary>
	/// Cleared after the open clip finishes in non-ingame scenes; nothing shown here sets it to
	/// true.
	/// </summary>
	public bool bLinkeUI						=false;
	
	public virtual void OnEnable()
	{
		if (trThis == null)
		{
			trThis	=transform;
		}
		if (GetComponent<Animation>() == null)
		{
			gameObject.AddComponent<Animation>();
		}
		cUIAnim	=GetComponent<Animation>();
		
		// A clip is added only when it is missing, so repeated enables don't register it twice.
		if (cUIAnim.GetClip(aclWndOpen.name) == null)	cUIAnim.AddClip(aclWndOpen, aclWndOpen.name);
		if (cUIAnim.GetClip(aclWndClose.name) == null)	cUIAnim.AddClip(aclWndClose, aclWndClose.name);
		
		cUIAnim.playAutomatically	=false;
		
		// Scene names not listed here leave the position unchanged and never open the window
		// automatically.
		switch(MonoSingleton<BM_cAppController>.Instance.strSceneName)
		{
			case "0_World_Map":
			case "0_Lobby":
				if (this is BM_cStageViewUI)
				{
					// The stage view starts at x -800, character info at the origin, and every
					// other window at y -1200.
					trThis.localPosition	=new Vector3(-800, 0, 0);
				}
				else if (this is BM_cCharacterInfoUI)
				{
					trThis.localPosition	=Vector3.zero;
				}
				else
				{
					trThis.localPosition	=new Vector3(0, -1200f, 0);			
				}
				
				if (!bOpenedByButton)
					return;
				
				StartCoroutine(openWindow());
				break;
			case "0_PVP":
			case "0_InGame":
				if (!bOpenedByButton)
					return;
				
				StartCoroutine(openWindow());
				break;
		}
	}
	public virtual void OnDisable()
	{
		trThis	=null;
		cUIAnim	=null;
	}
	
	public IEnumerator openWindow()
	{
		switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
		{
			case "0_InGame":
			case "0_PVP":
				// A request made while any clip is playing, such as the close clip, is dropped
				// rather than queued.
				if (cUIAnim.isPlaying)
					yield break;
				
				yield return StartCoroutine(BM_OpenWndAction());
				
				cUIAnim.Play(aclWndOpen.name);
				// The extra 0.1 s lets the clip finish before OnOpenAction runs; a 0.5 s clip
				// gives a 0.6 s wait.
				yield return new WaitForSeconds(aclWndOpen.length + 0.1f);
				break;
			default:
				if (cUIAnim.isPlaying)
					yield break;
				
				MonoSingleton<BM_cUIController>.Instance.bCamDragMoveValid	=true;

				// The background is faded in only when it is hidden, so opening a second window
				// doesn't restart its fade.
				if (false == MonoSingleton<BM_cUIController>.Instance.goModalBG.activeInHierarchy)
				{
					MonoSingleton<BM_cUIController>.Instance.goModalBG.SetActive(true);
					MonoSingleton<BM_cUIController>.Instance.goModalBG.GetComponent<TweenAlpha>().PlayForward();
				}
				if (goModal == null)
				{
					goModal	=MonoSingleton<BM_cUIController>.Instance.transform.FindChild("ModalStackPanel/ModalStack").gameObject;
				}
				
				TweenAlpha twModal		=goModal.GetComponent<TweenAlpha>();
				
				if (eLoadScene == _eUILoadedScene.eLOBBYORWORLDMAP)
				{
					if (this is BM_cCharacterInfoUI)
					{
						goModal.SetActive(true);
						twModal.PlayForward();
					}
					// The shop gets the extra modal layer only while the stage info panel is
					// showing beneath it.
					if ((this is BM_cShopUI) && MonoSingleton<BM_cUIController>.Instance.cStageInfoUI.isActiveAndEnabled)
					{
						goModal.SetActive(true);
						twModal.PlayForward();
					}
					
					MonoSingleton<BM_cUIController>.Instance.eCurrentMode	=eUIMode;
				}
				
				yield return StartCoroutine(BM_OpenWndAction());
				
				// Language-dependent sprites on the active atlas selectors are refreshed before
				// the window becomes visible.
				for (int i = 0; i < BM_cAtlasSelector.lAtlasSelect.Count; i++)
                {
					if (!BM_cAtlasSelector.lAtlasSelect[i].isActiveAndEnabled)
						continue;

                    BM_cAtlasSelector.lAtlasSelect[i].SetSpriteByLang();
                }
                cUIAnim.Play(aclWndOpen.name);
				
				yield return new WaitForSeconds(aclWndOpen.length + 0.1f);				
				bLinkeUI	=false;
				break;
		}
		OnOpenAction();
	}
	public virtual void OnOpenAction()
	{}

	public virtual IEnumerator BM_OpenWndAction()
	{
		yield return null;
	}
	
	public virtual IEnumerator closeWindow()
	{
		// A close request is ignored while any clip is still playing.
		if (cUIAnim.isPlaying)
			yield break;
		
		cUIAnim.Play(aclWndClose.name);
		switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
		{
			case "0_Lobby":
			case "0_World_Map":		// PVP
				// The controller's mode is checked 0.1 s before the clip ends, so the background
				// is touched only when no other window has opened meanwhile.
				yield return new WaitForSeconds(aclWndClose.length-0.1f);
				if (MonoSingleton<BM_cUIController>.Instance.eCurrentMode == BM_eWindowMode.eNOTOPENED)
				{
					MonoSingleton<BM_cUIController>.Instance.bCamDragMoveValid	=false;
					// The background fades only when this is not character info and the app's
					// stkBase stack is empty.
					if (!(this is BM_cCharacterInfoUI) && (MonoSingleton<BM_cAppController>.Instance.stkBase.Count < 1))
					{
						if (this is BM_cShopUI)
						{
							// A shop over stage info removes only its own modal layer and leaves
							// the background for the stage info panel.
							if (MonoSingleton<BM_cUIController>.Instance.cStageInfoUI.isActiveAndEnabled)
							{
								goModal.GetComponent<TweenAlpha>().PlayReverse();
								yield return new WaitForSeconds(goModal.GetComponent<TweenAlpha>().duration);
								goModal.SetActive(false);
							}
							else
							{
								MonoSingleton<BM_cUIController>.Instance.goModalBG.GetComponent<TweenAlpha>().PlayReverse();
								// The callback is added as one-shot, so it hides the background
								// after this reverse fade and doesn't fire on later fades.
								EventDelegate.Add(MonoSingleton<BM_cUIController>.Instance.goModalBG.GetComponent<TweenAlpha>().onFinished, ()=> {
									MonoSingleton<BM_cUIController>.Instance.goModalBG.SetActive(false);
									return;
								}, true);
							}
						}
						else
						{
							MonoSingleton<BM_cUIController>.Instance.goModalBG.GetComponent<TweenAlpha>().PlayReverse();
							EventDelegate.Add(MonoSingleton<BM_cUIController>.Instance.goModalBG.GetComponent<TweenAlpha>().onFinished, ()=> {
								MonoSingleton<BM_cUIController>.Instance.goModalBG.SetActive(false);
								return;
							}, true);
						}
					}
					// In this branch the total wait is two clip lengths: (length - 0.1) + (length
					// + 0.1), so a 0.5 s clip waits 1.0 s.
					yield return new WaitForSeconds(aclWndClose.length + 0.1f);
				}
				break;
			case "0_PVP":
				yield return new WaitForSeconds(aclWndClose.length+0.1f);
			break;
			case "0_InGame":
				yield return new WaitForSeconds(aclWndClose.length+0.1f);
			break;
		}
	}
}
