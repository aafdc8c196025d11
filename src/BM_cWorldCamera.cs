/*
 * Scrolls the world-map camera horizontally by mouse drag. LateUpdate clears all drag state and
 * returns whenever a blocking condition holds: the tutorial, the roulette, the auto camera, a
 * drag-stop, its own auto-move, a message box, an open window or the stage clear animation.
 * Otherwise it calls AutoMoveCamera. While the button is held, the camera follows the per-frame
 * pointer delta. After release it coasts on a decaying fMoment and springs back toward the
 * startPos.x to endPos.x range using damping. CameraAutoMove tweens the camera with TweenPosition
 * and sets bWorldCamAutoMove so that manual dragging stays suspended while it runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BM_cWorldCamera : MonoBehaviour {
	
	/// <summary>
	/// The drag sample list is trimmed when it reaches this count, and coasting lasts 0.5 s per
	/// remaining sample.
	/// </summary>
	public const int DRAGCOUNT = 10;
	/// <summary>
	/// fMoment must exceed this magnitude to count as scrolling.
	/// </summary>
	public const float fThreshold = 5f;				// For Check Moment State.
	public const float fTranlateMinus = 10.0f;
	
	public bool bDrag = false;
	
	BM_eDragDirection _eDragDir;
	/// <summary>
	/// The sign of the x difference between the drag and touch positions gives the direction; a
	/// pointer that moved right reports eLEFT.
	/// </summary>
	public BM_eDragDirection eDragDirection
	{
		get{
			if (!bDrag)
				return BM_eDragDirection.eNONE;
			
			if ( v2DragPosition.x - v2TouchPosition.x >0 )
			{
				return BM_eDragDirection.eLEFT;
			}
			else if (v2DragPosition.x - v2TouchPosition.x < 0 )
			{
				return BM_eDragDirection.eRIGHT;
			}
			else
			{
				return BM_eDragDirection.eNONE;
			}
		}
	}

	BM_eCurrentScrollDirection _eScrollDir;
	/// <summary>
	/// The getter classifies fMoment, with positive values reporting eRIGHT, and caches the result.
	/// The setter ignores its value and clears the samples only when the cached direction from the
	/// last get is eNONE.
	/// </summary>
	public BM_eCurrentScrollDirection eScrollDirection
	{
		get {
			if (Mathf.Abs(fMoment) > fThreshold)
			{
				_eScrollDir = (fMoment > 0)? BM_eCurrentScrollDirection.eRIGHT : BM_eCurrentScrollDirection.eLEFT;
				return _eScrollDir;
			}
			else
			{
				_eScrollDir = BM_eCurrentScrollDirection.eNONE;
				return _eScrollDir;
			}
		}
		
		set {
			if (_eScrollDir == BM_eCurrentScrollDirection.eNONE)
			{
				v2arrDrag.Clear();
			}
		}
	}

	Camera thisCam;

	public Vector2 v2TouchPosition = new Vector2();
	public Vector2 v2DragPosition = new Vector2();
	public Vector3 startPos;
	public Vector3 endPos;
	public Vector3 v3SpringPosition = Vector3.zero;
	public float damping = 0f;

	public List<Vector2> v2arrDrag = new List<Vector2>();
	
	public float fMoment;											// scroll state value.
	public float fScrollTime = 0.0f;
	
	/// <summary>
	/// The camera is the main camera only when its parent is named "MainThema".
	/// </summary>
	public BM_eLobbyCamState BM_LobbyCamState
	{
		get{
				if (transform.parent.gameObject.name.Equals("MainThema"))
				{
					return BM_eLobbyCamState.eMAINCAM;
				}
				else
				{
					return BM_eLobbyCamState.eINNERCAM;
				}
		}
	}
	
	public Vector3 v3AutoMoveTarget;
	public Vector3 v3MemCurPos;
	
	/// <summary>
	/// Inside the bounds this returns false. Outside them it returns true and, as a side effect,
	/// stores the overshoot distance in damping; for example, startPos.x 0 and position -30 give
	/// damping 30.
	/// </summary>
	public bool IsSpring
	{
		get
		{
			if (transform.localPosition.x >= startPos.x && transform.localPosition.x <= endPos.x)
				return false;
			
			if (transform.localPosition.x < startPos.x)
				damping = startPos.x - transform.localPosition.x;
			
			if (transform.localPosition.x > endPos.x)
				damping = transform.localPosition.x - endPos.x;
			
			return true;
		}
	}
	
	public bool IsBacktoBound
	{
		get
		{
			if (IsSpring && !bDrag)
			{
				return true;
			}
			return false;
		}
	}

	bool bWorldCamAutoMove = false;
	
	public TweenPosition cTp;
		
	// Use this for initialization
	void Awake ()
	{
		thisCam = gameObject.GetComponent<Camera>();
		cTp = GetComponent<TweenPosition>();
		cTp.enabled = false;
	}
	
	/// <summary>
	/// Each enable starts with no samples and no spring-back.
	/// </summary>
	void OnEnable()
	{
		v2arrDrag = new List<Vector2>();
		damping = 0f;
	}
	
	// Update is called once per frame
	void LateUpdate ()
	{
		// Every guard clears drag, moment and samples so that no inertia survives a block.
		if (MonoSingleton<BM_cAppController>.Instance.m_bTutorial)
		{
			bDrag = false;
			fMoment = 0;
			v2arrDrag.Clear();
			return;
		}

		if(MonoSingleton<BM_cAppController>.Instance.cRoulet != null && MonoSingleton<BM_cAppController>.Instance.cRoulet.isActiveAndEnabled)
		{
			bDrag = false;
			fMoment = 0;
			v2arrDrag.Clear();
			return;			
		}
		
		if (MonoSingleton<BM_cWorldMapController>.Instance.bAutoCamera)
		{
			bDrag = false;
			fMoment = 0;
			v2arrDrag.Clear();
			return;
		}
		
		if (MonoSingleton<BM_cAppController>.Instance.m_bTutorial)
		{
			bDrag = false;
			fMoment = 0;
			v2arrDrag.Clear();
			return;
		}
		
		if (MonoSingleton<BM_cWorldMapController>.Instance.bStopDrag())
		{
			bDrag = false;
			fMoment = 0;
			v2arrDrag.Clear();
			return;
		}

		if (bWorldCamAutoMove)
		{
			bDrag = false;
			fMoment = 0;
			v2arrDrag.Clear();
			return;
		}

		if (MonoSingleton<BM_cUIController>.Instance.bCamDragMoveValid || MonoSingleton<BM_cAppController>.Instance.bOpenMsgBox)
		{
			bDrag = false;
			fMoment = 0;
			v2arrDrag.Clear();
			return;
		}

		if (MonoSingleton<BM_cUIController>.Instance.eCurrentMode != BM_eWindowMode.eNOTOPENED)
		{
			bDrag = false;
			fMoment = 0;
			v2arrDrag.Clear();
			return;
		}

		if (BM_cStageSelector.bPlayClearShow)
		{
			bDrag = false;
			fMoment = 0;
			v2arrDrag.Clear();
			return;
		}
		AutoMoveCamera();
	}
	
	void AutoMoveCamera()
	{
		if (Input.GetMouseButton(0))
		{
			// A held pointer outside the viewport, beyond 1 in absolute viewport coordinates,
			// cancels the drag.
			if (Mathf.Abs(thisCam.ScreenToViewportPoint(Input.mousePosition).x) > 1
			    || Mathf.Abs(thisCam.ScreenToViewportPoint(Input.mousePosition).y) > 1)
			{
				bDrag = false;
				v2arrDrag.Clear();
			}
		}

		// Scroll by dragging.
		if (Input.GetMouseButtonDown(0) && MonoSingleton<BM_cAppController>.Instance.cGameRankview == null)
		{
			// A press starts a drag only while no rank view exists.
			v2TouchPosition = Input.mousePosition;
			bDrag = true;
		}	
		
		if (Input.GetMouseButtonUp(0))
		{
			bDrag = false;
		}

		if ( bDrag )
		{
			v2DragPosition = Input.mousePosition;
			v2arrDrag.Add( v2DragPosition );
			
			// v2TouchPosition is reset to the pointer every frame, so this is a per-frame delta.
			// Moving the pointer 20 px left gives +20 and moves the camera +20 in local x.
			fMoment = v2TouchPosition.x - v2arrDrag[v2arrDrag.Count-1].x;	// difference start - end.
			
			// Once the overshoot exceeds 100 units, further dragging stops moving the camera.
			if( IsSpring == true && damping > 100f)
			{
				fMoment = 0f;
			}
			
			transform.localPosition += new Vector3( fMoment, 0.0f, 0.0f );
			
			v2TouchPosition = Input.mousePosition;
			
			if ( v2arrDrag.Count == DRAGCOUNT )
			{
				v2arrDrag.RemoveAt(0);
			}
			
			fScrollTime = 0.0f;
		}
		else
		{
			// Spring-back moves 10% of damping toward the violated bound and then shrinks damping
			// by 10%. For example, damping 30 moves 3 and leaves 27.
			if ( damping > 0 )
			{
				if( transform.localPosition.x < startPos.x )
				{
					transform.localPosition +=  new Vector3(damping * 0.1f, 0f, 0f);
				}
				else if( transform.localPosition.x > endPos.x )
				{
					transform.localPosition -=  new Vector3(damping * 0.1f, 0f, 0f);
				}
				damping -= 0.1f * damping;
			}
			
			if ( eScrollDirection != BM_eCurrentScrollDirection.eNONE )
			{
				Vector3 temp = new Vector3(fMoment, 0.0f, 0.0f);
				fScrollTime += Time.deltaTime;
				
				if( IsSpring == false )
				{
					// Lerp goes from fMoment toward 0 as fScrollTime rises to 1 second.
					temp.x = Mathf.Lerp( fMoment, 0.0f, fScrollTime );
				}
				else
				{
					temp.x = 0.0f;
				}
				transform.localPosition += temp;
				
				// Coasting ends after 0.5 s per stored sample; for example, 9 samples give 4.5 s.
				if ( fScrollTime > 0.5f * v2arrDrag.Count )
				{
					eScrollDirection = BM_eCurrentScrollDirection.eNONE;
					fMoment = 0.0f;
					fScrollTime = 0.0f;
					v2arrDrag.Clear();
				}
			}
		}
	}
	
	void IncreaseMoment( float value )
	{
		fMoment += value;
	}

	/// <summary>
	/// Takes only x from the world info entry and keeps the camera's own y and z.
	/// </summary>
	public void SetCamPosition(int iViewcamIndex)
	{
		Vector3 v3Pos = MonoSingleton<BM_cWorldMapController>.Instance.m_sWorldInfo[iViewcamIndex].v3Local;
		transform.localPosition = new Vector3(v3Pos.x, transform.localPosition.y, transform.localPosition.z);
	}

	public IEnumerator CameraAutoMove(Vector3 v3Target, float fMoveTime, bool bTrip=false, float fShowTime=0.0f, 
	                                  bool bOtherAction=false, int iActionNum=-1, 
	                                  int iChkIndex=0, int iToIndex=0, bool bNext=false)
	{
		v3MemCurPos = transform.localPosition;
		v3AutoMoveTarget = v3Target;
		
		bWorldCamAutoMove = true;
		
		cTp.from = v3MemCurPos;
		cTp.to = new Vector3(v3AutoMoveTarget.x, v3MemCurPos.y, v3MemCurPos.z);
		
		// Longer trips scale the duration per 1000 units. For example, 2500 units at fMoveTime 1
		// give 2.5 s, while any distance up to 1000 uses fMoveTime as given.
		if (Vector3.Distance(cTp.from , cTp.to)>1000)
		{
			cTp.duration = fMoveTime * Vector3.Distance(cTp.from , cTp.to)/1000;
		}
		else
		{
			cTp.duration = fMoveTime;
		}
		
		// Resetting tweenFactor makes PlayForward start from cTp.from.
		cTp.tweenFactor = 0.0f;
		
		cTp.PlayForward();
		
		if (bOtherAction)
		{
			switch (iActionNum)
			{
			case(0):
				break;
				
			// Each frame, until the tween is nearly done or every character has been handled, this
			// checks character iIdx. When bCheckPos accepts it, it spawns the change effect, waits
			// 0.5 s, switches that character to the world-map type and idle animation, and moves
			// to the next character.
			case(1):
				bool bChkPos = false;
				
				int iIdx = iChkIndex;
				
				while(!bChkPos)
				{
					if (cTp.tweenFactor > 0.99f)
					{
						bChkPos = true;
					}
					
					if (MonoSingleton<BM_cWorldMapController>.Instance.bCheckPos(MonoSingleton<BM_cWorldMapController>.Instance.m_sWorldCharInfo, iIdx))
					{
						MonoSingleton<BM_cWorldMapController>.Instance.CreateCharChange
							(MonoSingleton<BM_cWorldMapController>.Instance.m_sWorldCharInfo[iIdx].v3CharPos, 1.5f);
						
						yield return new WaitForSeconds(0.5f);
						
						((BM_cAnimCharacter)MonoSingleton<BM_cWorldMapController>.Instance.
						 lGoMainChar[iIdx].transform.FindChild("AnimObject").GetComponent<BM_cAnimCharacter>()).
							eCharType = BM_eCharacterType.eMYCHARACTERWORLDMAP;
						
						((BM_cAnimCharacter)MonoSingleton<BM_cWorldMapController>.Instance.
						 lGoMainChar[iIdx].transform.FindChild("AnimObject").GetComponent<BM_cAnimCharacter>()).
							PlayIdleAnimation();
						
						iIdx += 1;
					}
					
					if ( iIdx> MonoSingleton<BM_cWorldMapController>.Instance.lGoMainChar.Count-1)
					{
						bChkPos = true;
					}
					
					yield return null;
				}
				break;
				
			// Waits until the tween is nearly done. Cases 0 and 3 continue at once without
			// waiting.
			case(2):
				while (cTp.tweenFactor<0.99f)
				{
					yield return null;
				}
				break;
				
			case(3):
				break;

			default:
				yield return null;
				break;
			}
		}
		else
		{
			yield return new WaitForSeconds(cTp.duration + fShowTime);
		}
		
		if (bTrip)
		{
			// A round trip reverses the tween and waits one full duration for the return.
			cTp.PlayReverse();
			yield return new WaitForSeconds(cTp.duration);
		}
		// bNext keeps manual dragging blocked after this coroutine ends, leaving the next move
		// free to start.
		bWorldCamAutoMove = bNext;
	}
}
