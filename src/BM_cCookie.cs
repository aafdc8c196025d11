/*
 * Moves, animates and resets one piece of a grid held by the BM_cGameController singleton;
 * OnEnable calls Init, so a pooled piece starts clean each time it is reused. Falling works per
 * frame: BM_AutoMoveCookie sets a target tile and bAutoMove, then Update steps toward it with
 * growing speed. On each arrival, IsMoveNextTileCookie picks the next free tile (straight,
 * diagonal or past a pipe) and the overshoot carries over; when none is left, the piece writes
 * itself into m_acCookie and sets iMatching. Swaps, showtime moves and shuffle shakes run as
 * coroutines driving tweeners instead. The piece shares m_acCookie, lMovingCookie, afSpawnSpeeds
 * and the hint flags with the controller.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;

public class BM_cCookie : MonoBehaviour
{
	public const float TIME_DIE = 0.1f;

	/// <summary>
	/// Init, Update and the showtime tween use the literals 10f, 1.8f, 40f and 50f rather than
	/// these constants, so editing a constant here alone does not change falling or showtime speed.
	/// </summary>
	public const float START_SPEED = 10f;

	private const float ACCSPEED_VALUE = 1.8f;

	private const float MAX_SPEED = 40f;

	private const float SHOWTIME_START_SPEED = 40f;

	private const float SHOWTIME_ACCSPEED_VALUE = 0f;

	private const float SHOWTIME_MAX_SPEED = 50f;

	private const float HINT_SPEED = 4f;

	public Transform trCookie;

	public Transform trCookieSprite;

	public SpriteRenderer sprrdrCookie;

	public float fCurrentSpeed;

	public GameObject goRainbowHit;

	public GameObject goRainbowEf;

	public GameObject goBoomEf;

	public GameObject go18Ef;

	public BM_eCookieKind eMyKind;

	public BM_eCookieKind eMyShuffleKind;

	public BM_eCookieKind eChangeCookie;

	public int iSpawnIndex;

	public int m_iShowListType;

	public int m_iShowListIdx;

	public int iRainbowShowListIdx;

	public int iRow;

	public int iCol;

	public int iDieHow;

	public bool bUsingClipImg;

	/// <summary>
	/// Matching stage as set in this class: 0 during a showtime pause, 1 the frame a fall lands, 2
	/// after the 0.2 s delay that follows a landing or showtime change, or at the start of a
	/// non-return touch move.
	/// </summary>
	public int iMatching;

	public bool bDontMove;

	public bool bShowtime;

	public bool bDying;

	public int iScoreBouns;

	public int iScoreAutoMatchingCnt;

	public bool bPlayOcill;

	public bool bPlayScale;

	/// <summary>
	/// Elapsed seconds of the current half swing of the rotation and scale loops; BM_CookieAnim
	/// resets each one to 0 when it flips the matching Forward flag.
	/// </summary>
	public float fCurOcilTime;

	public float fCurScaleTime;

	public bool bOcilFoward;

	public bool bScaleForward;

	public bool bMoving;

	public bool bIsBack;

	/// <summary>
	/// Target column (iTarIdx1) and row (iTarIdx2) of the current move; -1 means no move is in
	/// progress.
	/// </summary>
	public int iTarIdx1;

	public int iTarIdx2;

	public TweenScale cScale;

	public BM_cTweenScale cTweenScale;

	/// <summary>
	/// Falling speed in use: each frame moves (fMoveSpeedCookie + fSumAccSpeed) * deltaTime * 20
	/// units, and fAccSpeed is added to fSumAccSpeed after each step.
	/// </summary>
	public float fMoveSpeedCookie;

	public float fAccSpeed;

	public float fSumAccSpeed;

	/// <summary>
	/// Tile spacing used by the coroutines and BM_AutoMoveCookie: cell (row, col) sits at x = col *
	/// iTileSize, y = -row * iTileSize, so rows grow downward. Update uses
	/// BM_cGameController.TILE_SIZE for the same conversion.
	/// </summary>
	public int iTileSize;

	public float fShowtimeMoveSpeedCookie;

	public float fShowtimeAccSpeed;

	public float fShowtimeSumAccSpeed;

	public bool bAutoMove;

	/// <summary>
	/// Target position of the current fall segment; fDistance is this frame's step and fLeftDist
	/// the part of it left after reaching a tile. The hint coroutine also writes v3Direction and
	/// fDistance.
	/// </summary>
	public Vector3 v3MovePos;

	public Vector3 v3Direction;

	public float fDistance;

	public float fLeftDist;

	public bool bHintMove;

	/// <summary>
	/// Phase counter of BM_HintMoveCookie; see the trace there.
	/// </summary>
	public int iHintProcessCnt;

	public Vector3 v3HintMovePos;

	/// <summary>
	/// The piece whose transform Update moves; Init points it at this same component.
	/// </summary>
	public BM_cCookie cMoveCookie;

	/// <summary>
	/// Scratch directions for IsMoveNextTileCookie: index 0 is the straight direction, 1 and 2 the
	/// two side diagonals.
	/// </summary>
	private int[] iDir = new int[3];

	/// <summary>
	/// Created once per component rather than in Init, so the same scale tweener is kept across
	/// pool reuse.
	/// </summary>
	private void Awake()
	{
		cTweenScale = new BM_cTweenScale();
	}

	private void OnEnable()
	{
		Init();
	}

	/// <summary>
	/// Lazily caches the renderer of the first child, so the sprite must be child 0; BM_ChangeColor
	/// and BM_TouchMoveCookie call this before touching the renderer.
	/// </summary>
	public void SetSpriteRendererValue()
	{
		if (sprrdrCookie == null)
		{
			sprrdrCookie = base.gameObject.transform.GetChild(0).GetComponent<SpriteRenderer>();
		}
	}

	public void Init()
	{
		trCookie = base.gameObject.transform;
		SetSpriteRendererValue();
		// Root and sprite child both go to layer 10, and all local transforms return to identity,
		// so a reused piece keeps nothing from its last use.
		base.gameObject.layer = 10;
		trCookie.localPosition = Vector3.zero;
		trCookie.localScale = Vector3.one;
		trCookie.localRotation = Quaternion.Euler(Vector3.zero);
		trCookieSprite = base.gameObject.transform.GetChild(0);
		trCookieSprite.gameObject.layer = 10;
		trCookieSprite.localPosition = Vector3.zero;
		trCookieSprite.localScale = Vector3.one;
		trCookieSprite.localRotation = Quaternion.Euler(Vector3.zero);
		sprrdrCookie.color = Color.white;
		fCurrentSpeed = 0f;
		// Leftover effect objects are destroyed; the go18Ef effect goes back to the controller's
		// pool instead and the reference is cleared, so a later Init does not hand it back twice.
		if (goRainbowHit != null)
		{
			UnityEngine.Object.Destroy(goRainbowHit);
		}
		if (goRainbowEf != null)
		{
			UnityEngine.Object.Destroy(goRainbowEf);
		}
		if (goBoomEf != null)
		{
			UnityEngine.Object.Destroy(goBoomEf);
		}
		if (go18Ef != null)
		{
			MonoSingleton<BM_cGameController>.Instance.m_opIngame18Ef.OPool_RemoveItem(go18Ef);
			go18Ef = null;
		}
		eMyKind = BM_eCookieKind.eRED_NOR;
		eMyShuffleKind = BM_eCookieKind.eRED_NOR;
		eChangeCookie = BM_eCookieKind.eRED_NOR;
		iSpawnIndex = 0;
		m_iShowListType = 0;
		m_iShowListIdx = 0;
		iRainbowShowListIdx = 0;
		iRow = 0;
		iCol = 0;
		iMatching = 0;
		bDontMove = false;
		bShowtime = false;
		bDying = false;
		iScoreBouns = 0;
		iScoreAutoMatchingCnt = 0;
		bPlayOcill = false;
		bPlayScale = false;
		fCurOcilTime = 0f;
		fCurScaleTime = 0f;
		bOcilFoward = false;
		bScaleForward = false;
		bMoving = false;
		bIsBack = false;
		// -1 marks that no move target is set.
		iTarIdx1 = -1;
		iTarIdx2 = -1;
		// Start values: base speed 10, acceleration 1.8 per frame, tile spacing 74; showtime moves
		// start at 40 with no acceleration.
		fMoveSpeedCookie = 10f;
		fAccSpeed = 1.8f;
		fSumAccSpeed = 0f;
		iTileSize = 74;
		fShowtimeMoveSpeedCookie = 40f;
		fShowtimeAccSpeed = 0f;
		fShowtimeSumAccSpeed = 0f;
		bAutoMove = false;
		v3MovePos = Vector3.zero;
		v3Direction = Vector3.zero;
		fDistance = 0f;
		fLeftDist = 0f;
		bHintMove = false;
		iHintProcessCnt = 0;
		v3HintMovePos = Vector3.zero;
		v3Direction = Vector3.zero;
		// Update moves cMoveCookie, not this transform directly, so this must be set before any
		// auto move.
		cMoveCookie = this;
	}

	private void Update()
	{
		// Update passes a 0.05 scale range, 6 degrees of swing, 0.2 s per scale half-cycle and 0.1
		// s per swing: scale runs 0.95 to 1.05 and rotation -6 to +6 degrees.
		if (bPlayOcill || bPlayScale)
		{
			BM_CookieAnim(0.05f, 6f, 0.2f, 0.1f);
		}
		if (goRainbowEf != null)
		{
			// Copies this piece's localPosition onto the effect each frame so the effect follows
			// the piece.
			goRainbowEf.transform.localPosition = base.transform.localPosition;
		}
		// Everything below is the per-frame fall and runs only while bAutoMove is on and the moved
		// piece still exists.
		if (!bAutoMove || !(cMoveCookie != null) || !(cMoveCookie.gameObject != null))
		{
			return;
		}
		// The current target is kept here because IsMoveNextTileCookie overwrites
		// iTarIdx1/iTarIdx2 with the next tile.
		int nCurIdx1 = iTarIdx1;
		int nCurIdx2 = iTarIdx2;
		// Example at 60 fps (deltaTime 0.0167): a fresh piece moves (10 + 0) * 0.0167 * 20 ≈ 3.3
		// units, and each later frame adds 1.8 to the speed sum.
		fDistance = (fMoveSpeedCookie + fSumAccSpeed) * Time.deltaTime * 20f;
		v3Direction = (v3MovePos - cMoveCookie.trCookie.localPosition).normalized;
		// Arrival test: the target is reached when it lies within this frame's step, so a fast
		// piece cannot overshoot without being caught.
		if ((v3MovePos - cMoveCookie.trCookie.localPosition).magnitude <= fDistance)
		{
			// Any landing step clears the hint display and restarts the hint timer.
			MonoSingleton<BM_cGameController>.Instance.bShowCookieHint = false;
			MonoSingleton<BM_cGameController>.Instance.fShowCookieHintTime = 0f;
			// Under mission kind 0, a piece that reaches a block tile goes back to the cookie pool
			// and stops here.
			if (MonoSingleton<BM_cGameController>.Instance.m_iMissionKind == 0 && MonoSingleton<BM_cGameController>.Instance.BM_IsBlockTile(nCurIdx2, nCurIdx1))
			{
				MonoSingleton<BM_cGameController>.Instance.m_opCookie.OPool_RemoveCookieItem(cMoveCookie.gameObject);
				return;
			}
			// A further free tile exists: keep falling without stopping, carrying speed and
			// leftover distance.
			if (IsMoveNextTileCookie(nCurIdx2, nCurIdx1))
			{
				// On a spawn line the current speeds are stored under this piece's spawn index;
				// BM_AutoMoveCookie loads them so the next piece entering there starts at the same
				// speed.
				if (MonoSingleton<BM_cGameController>.Instance.IsSpawnTileLine(nCurIdx2, nCurIdx1) == 1)
				{
					MonoSingleton<BM_cGameController>.Instance.afSpawnSpeeds[cMoveCookie.iSpawnIndex, 0] = fMoveSpeedCookie;
					MonoSingleton<BM_cGameController>.Instance.afSpawnSpeeds[cMoveCookie.iSpawnIndex, 1] = fSumAccSpeed;
				}
				// Directions 1 and 2 change the row (see IsMoveNextTileCookie), and they get one
				// squash pair; sideways moves get the pair swapped.
				int iBlockDir = MonoSingleton<BM_cGameController>.Instance.BM_GetBlockDir(nCurIdx2, nCurIdx1);
				if (iBlockDir == 1 || iBlockDir == 2)
				{
					cTweenScale.BM_AddScale(cScale, base.gameObject, 0.9f, 1.1f, 0.05f, null);
				}
				else
				{
					cTweenScale.BM_AddScale(cScale, base.gameObject, 1.1f, 0.9f, 0.05f, null);
				}
				// Overshoot past the reached tile, used below so the piece loses no distance at
				// tile borders.
				fLeftDist = fDistance - (v3MovePos - cMoveCookie.trCookie.localPosition).magnitude;
				// If the controller's pipe check returns false the piece snaps onto the reached
				// tile; on true the snap is skipped.
				if (!MonoSingleton<BM_cGameController>.Instance.BM_CheckPipeMoveCookie(cMoveCookie, nCurIdx2, nCurIdx1, iTarIdx2, iTarIdx1))
				{
					cMoveCookie.trCookie.localPosition = v3MovePos;
				}
				// New segment target from the tile IsMoveNextTileCookie chose, converted with
				// TILE_SIZE.
				v3MovePos.x = iTarIdx1 * BM_cGameController.TILE_SIZE;
				v3MovePos.y = -iTarIdx2 * BM_cGameController.TILE_SIZE;
				v3MovePos.z = 0f;
				v3Direction = (v3MovePos - cMoveCookie.trCookie.localPosition).normalized;
				// Applies the overshoot along the new direction, e.g. a 5-unit step that reached
				// the tile after 3 units moves 2 more toward the next tile.
				cMoveCookie.trCookie.localPosition += v3Direction * fLeftDist;
			}
			else
			{
				// No further tile: the piece lands here, scale is restored, and it takes the grid
				// cell of the target it just reached.
				cTweenScale.BM_AddScale(cScale, base.gameObject, 1f, 1f, 0.01f, null);
				cMoveCookie.trCookie.localPosition = v3MovePos;
				bMoving = false;
				bIsBack = false;
				cMoveCookie.iCol = nCurIdx1;
				cMoveCookie.iRow = nCurIdx2;
				iTarIdx1 = -1;
				iTarIdx2 = -1;
				fSumAccSpeed = 0f;
				fAccSpeed = 1.8f;
				fMoveSpeedCookie = 10f;
				// The object name shows the landed cell as "Cookie[row,col]", skipped for
				// clip-image pieces.
				if (!cMoveCookie.bUsingClipImg)
				{
					StringBuilder strbTemp = MonoSingleton<BM_cGameController>.Instance.m_strbIngameString;
					strbTemp.Remove(0, strbTemp.Length);
					strbTemp.Append("Cookie[");
					strbTemp.Append(cMoveCookie.iRow);
					strbTemp.Append(",");
					strbTemp.Append(cMoveCookie.iCol);
					strbTemp.Append("]");
					cMoveCookie.gameObject.name = strbTemp.ToString();
				}
				// Runs after the speed reset above, so a spawn line stores base 10 and sum 0 for
				// the next piece.
				if (MonoSingleton<BM_cGameController>.Instance.IsSpawnTileLine(nCurIdx2, nCurIdx1) == 1)
				{
					MonoSingleton<BM_cGameController>.Instance.afSpawnSpeeds[cMoveCookie.iSpawnIndex, 0] = fMoveSpeedCookie;
					MonoSingleton<BM_cGameController>.Instance.afSpawnSpeeds[cMoveCookie.iSpawnIndex, 1] = fSumAccSpeed;
				}
				MonoSingleton<BM_cGameController>.Instance.m_acCookie[nCurIdx2, nCurIdx1] = cMoveCookie;
				// bMoving was just cleared, so only showtime and dying suppress the landing
				// animation.
				if (!bMoving && !bShowtime && !bDying)
				{
					int iDropDir = MonoSingleton<BM_cGameController>.Instance.BM_GetBlockDir(nCurIdx2, nCurIdx1);
					BM_DropEndAnimation(MonoSingleton<BM_cGameController>.Instance.m_acCookie[nCurIdx2, nCurIdx1].transform.FindChild("Sprite").gameObject, iDropDir);
				}
				// bCookieWaitMatching goes true and back to false within this frame; iMatching is
				// 1 now and becomes 2 after 0.2 s through the Invoke, which needs the object to
				// stay active.
				MonoSingleton<BM_cGameController>.Instance.bCookieWaitMatching = true;
				Invoke("BM_InvStartMatching", 0.2f);
				fSumAccSpeed = 0f;
				iMatching = 1;
				MonoSingleton<BM_cGameController>.Instance.bCookieWaitMatching = false;
				// The piece leaves the controller's moving list and auto move ends, so later
				// frames return at the guard.
				MonoSingleton<BM_cGameController>.Instance.lMovingCookie.Remove(cMoveCookie);
				bAutoMove = false;
				return;
			}
		}
		else
		{
			cMoveCookie.trCookie.localPosition += v3Direction * fDistance;
		}
		// Caps the step: if one frame would cover more than 40 units, base and sum are both fixed
		// at 40 and acceleration stops, e.g. at 0.0167 s the step then stays at 80 * 0.0167 * 20 ≈
		// 26.7 units.
		if (fDistance > 40f)
		{
			fMoveSpeedCookie = 40f;
			fSumAccSpeed = 40f;
			fAccSpeed = 0f;
		}
		else
		{
			fSumAccSpeed += fAccSpeed;
		}
	}

	/// <summary>
	/// Second half of the landing sequence; see the Invoke in Update.
	/// </summary>
	private void BM_InvStartMatching()
	{
		iMatching = 2;
	}

	/// <summary>
	/// Fades the sprite colour from its current value to cTarColor over dTime seconds, one step per
	/// frame, and always ends on the exact target.
	/// </summary>
	public IEnumerator BM_ChangeColor(Color cTarColor, float dTime)
	{
		if (base.gameObject == null)
		{
			yield break;
		}
		float fTime = 0f;
		SetSpriteRendererValue();
		Color cStartColor = sprrdrCookie.color;
		// If the sprite already has the target colour the loop is skipped and only the final
		// assignment runs.
		while (cStartColor != cTarColor)
		{
			if (base.gameObject == null)
			{
				yield break;
			}
			fTime += Time.deltaTime;
			// Color.Lerp clamps t, so with dTime 0.5 and 0.1 s frames the colour passes t = 0.2,
			// 0.4 … and the loop ends once fTime exceeds dTime.
			Color currentColor = Color.Lerp(cStartColor, cTarColor, fTime / dTime);
			sprrdrCookie.color = currentColor;
			if (fTime > dTime)
			{
				break;
			}
			yield return null;
		}
		sprrdrCookie.color = cTarColor;
	}

	/// <summary>
	/// Freezes the piece (bDontMove) and resets iMatching to 0, then after 0.2 s ShowtimeMatching
	/// releases it with iMatching 2.
	/// </summary>
	public void Invoke_ShowtimeMatching()
	{
		bDontMove = true;
		iMatching = 0;
		Invoke("ShowtimeMatching", 0.2f);
	}

	private void ShowtimeMatching()
	{
		bDontMove = false;
		iMatching = 2;
	}

	/// <summary>
	/// After fTime seconds, applies a showtime effect of type iType to whatever piece the grid
	/// holds at this piece's row and column; bShowtime is set only during the wait.
	/// </summary>
	public IEnumerator ShowtimeCookie(int iType, float fTime)
	{
		int iListIdx = 0;
		int iListType = 0;
		if (base.gameObject == null)
		{
			yield break;
		}
		if (bDying)
		{
			yield break;
		}
		bShowtime = true;
		// The list index is read before and after the wait, and a non-zero value after the wait
		// replaces the earlier one; it is then cleared so the next showtime starts from 0.
		if (m_iShowListIdx > 0)
		{
			iListIdx = m_iShowListIdx;
		}
		if (fTime > 0f)
		{
			yield return new WaitForSeconds(fTime);
		}
		bShowtime = false;
		if (m_iShowListIdx > 0)
		{
			iListIdx = m_iShowListIdx;
			m_iShowListIdx = 0;
		}
		// The list type is taken and cleared unconditionally and is used only by type 1.
		iListType = m_iShowListType;
		m_iShowListType = 0;
		// Stops if the piece started dying during the wait or its grid cell is now empty.
		if (bDying)
		{
			yield break;
		}
		if (!MonoSingleton<BM_cGameController>.Instance.m_acCookie[iRow, iCol])
		{
			yield break;
		}
		if (base.gameObject == null)
		{
			yield break;
		}
		// Types 0, 2, 3, 5 and 6 call DieCookie with different arguments, type 1 recolours, type 4
		// calls ChangeCookie; any other value does nothing.
		switch (iType)
		{
		case 0:
			MonoSingleton<BM_cGameController>.Instance.DieCookie(1, MonoSingleton<BM_cGameController>.Instance.m_acCookie[iRow, iCol], 1, 1);
			yield break;
		case 1:
			{
				// Recolours the cell's piece, reads its new colour and starts the in-game effect
				// whose id is chosen per colour, with a default id for any other colour.
				MonoSingleton<BM_cGameController>.Instance.ChangeColorCookie(iRow, iCol, iListType);
				BM_eCookieColor cookieColor = MonoSingleton<BM_cGameController>.Instance.GetCookieColor(MonoSingleton<BM_cGameController>.Instance.m_acCookie[iRow, iCol].eMyKind);
				if (!base.gameObject.activeInHierarchy)
				{
					yield break;
				}
				switch (cookieColor)
				{
				case BM_eCookieColor.eCOOKIE_RED:
					StartCoroutine(MonoSingleton<BM_cGameController>.Instance.BM_CoStartInGameEf(30, MonoSingleton<BM_cGameController>.Instance.m_acCookie[iRow, iCol], -1, -1, 0, 0, 0f, 0f, 0));
					break;
				case BM_eCookieColor.eCOOKIE_ORANGE:
					StartCoroutine(MonoSingleton<BM_cGameController>.Instance.BM_CoStartInGameEf(34, MonoSingleton<BM_cGameController>.Instance.m_acCookie[iRow, iCol], -1, -1, 0, 0, 0f, 0f, 0));
					break;
				case BM_eCookieColor.eCOOKIE_YELLOW:
					StartCoroutine(MonoSingleton<BM_cGameController>.Instance.BM_CoStartInGameEf(32, MonoSingleton<BM_cGameController>.Instance.m_acCookie[iRow, iCol], -1, -1, 0, 0, 0f, 0f, 0));
					break;
				case BM_eCookieColor.eCOOKIE_GREEN:
					StartCoroutine(MonoSingleton<BM_cGameController>.Instance.BM_CoStartInGameEf(24, MonoSingleton<BM_cGameController>.Instance.m_acCookie[iRow, iCol], -1, -1, 0, 0, 0f, 0f, 0));
					break;
				case BM_eCookieColor.eCOOKIE_BLUE:
					StartCoroutine(MonoSingleton<BM_cGameController>.Instance.BM_CoStartInGameEf(22, MonoSingleton<BM_cGameController>.Instance.m_acCookie[iRow, iCol], -1, -1, 0, 0, 0f, 0f, 0));
					break;
				case BM_eCookieColor.eCOOKIE_DARKBLUE:
					StartCoroutine(MonoSingleton<BM_cGameController>.Instance.BM_CoStartInGameEf(28, MonoSingleton<BM_cGameController>.Instance.m_acCookie[iRow, iCol], -1, -1, 0, 0, 0f, 0f, 0));
					break;
				case BM_eCookieColor.eCOOKIE_PINK:
					StartCoroutine(MonoSingleton<BM_cGameController>.Instance.BM_CoStartInGameEf(26, MonoSingleton<BM_cGameController>.Instance.m_acCookie[iRow, iCol], -1, -1, 0, 0, 0f, 0f, 0));
					break;
				default:
					StartCoroutine(MonoSingleton<BM_cGameController>.Instance.BM_CoStartInGameEf(66, MonoSingleton<BM_cGameController>.Instance.m_acCookie[iRow, iCol], -1, -1, 0, 0, 0f, 0f, 0));
					break;
				}
				// The recoloured grid occupant, not necessarily this instance, goes through the
				// 0.2 s showtime matching pause.
				MonoSingleton<BM_cGameController>.Instance.m_acCookie[iRow, iCol].Invoke_ShowtimeMatching();
				yield break;
			}
		case 2:
			MonoSingleton<BM_cGameController>.Instance.DieCookie(1, MonoSingleton<BM_cGameController>.Instance.m_acCookie[iRow, iCol], 1, 1);
			yield break;
		case 3:
			MonoSingleton<BM_cGameController>.Instance.DieCookie(0, MonoSingleton<BM_cGameController>.Instance.m_acCookie[iRow, iCol], 1, 0);
			yield break;
		case 4:
			MonoSingleton<BM_cGameController>.Instance.ChangeCookie(MonoSingleton<BM_cGameController>.Instance.m_acCookie[iRow, iCol], iListIdx);
			yield break;
		case 5:
			MonoSingleton<BM_cGameController>.Instance.DieCookie(3, MonoSingleton<BM_cGameController>.Instance.m_acCookie[iRow, iCol], 1, 0);
			yield break;
		case 6:
			MonoSingleton<BM_cGameController>.Instance.DieCookie(1, MonoSingleton<BM_cGameController>.Instance.m_acCookie[iRow, iCol], 1, 0);
			yield break;
		}
	}

	/// <summary>
	/// Starts or stops both idle loops; on stop, rotation and scale are reset here because Update
	/// no longer calls BM_CookieAnim once both flags are off.
	/// </summary>
	public void BM_OcilScale(bool bStart)
	{
		bPlayOcill = bStart;
		bPlayScale = bStart;
		if (!bStart)
		{
			base.transform.localRotation = Quaternion.Euler(Vector3.zero);
			base.transform.localScale = new Vector3(1f, 1f, 1f);
		}
	}

	/// <summary>
	/// Advances the two ping-pong loops by deltaTime; fScaleSpeed and fRotateSpeed are half-cycle
	/// durations in seconds and are used as divisors.
	/// </summary>
	public void BM_CookieAnim(float fScalePercent = 1f, float fRotateAngle = 1f, float fScaleSpeed = 0f, float fRotateSpeed = 0f)
	{
		if (bPlayOcill)
		{
			fCurOcilTime += Time.deltaTime;
		}
		if (bPlayScale)
		{
			fCurScaleTime += Time.deltaTime;
		}
		if (bPlayOcill && bOcilFoward)
		{
			// Swings between -fRotateAngle and +fRotateAngle in the direction set by bOcilFoward,
			// e.g. with 6 degrees and 0.1 s, 0.05 s in gives 0 degrees.
			base.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, Mathf.LerpAngle(0f - fRotateAngle, fRotateAngle, fCurOcilTime / fRotateSpeed)));
		}
		else if (bPlayOcill && !bOcilFoward)
		{
			base.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, Mathf.LerpAngle(fRotateAngle, 0f - fRotateAngle, fCurOcilTime / fRotateSpeed)));
		}
		else if (!bPlayOcill)
		{
			base.transform.localRotation = Quaternion.Euler(Vector3.zero);
		}
		// At the end of a half-cycle the direction flips and time restarts, giving a
		// back-and-forth swing.
		if (fCurOcilTime > fRotateSpeed)
		{
			bOcilFoward = !bOcilFoward;
			fCurOcilTime = 0f;
		}
		// Scale swings uniformly between 1 - fScalePercent and 1 + fScalePercent over fScaleSpeed
		// seconds, flipped the same way below.
		if (bPlayScale && bScaleForward)
		{
			base.transform.localScale = new Vector3(Mathf.Lerp(1f - fScalePercent, 1f + fScalePercent, fCurScaleTime / fScaleSpeed), Mathf.Lerp(1f - fScalePercent, 1f + fScalePercent, fCurScaleTime / fScaleSpeed), Mathf.Lerp(1f - fScalePercent, 1f + fScalePercent, fCurScaleTime / fScaleSpeed));
		}
		else if (bPlayScale && !bScaleForward)
		{
			base.transform.localScale = new Vector3(Mathf.Lerp(1f + fScalePercent, 1f - fScalePercent, fCurScaleTime / fScaleSpeed), Mathf.Lerp(1f + fScalePercent, 1f - fScalePercent, fCurScaleTime / fScaleSpeed), Mathf.Lerp(1f + fScalePercent, 1f - fScalePercent, fCurScaleTime / fScaleSpeed));
		}
		else if (!bPlayScale)
		{
			base.transform.localScale = new Vector3(1f, 1f, 1f);
		}
		if (fCurScaleTime > fScaleSpeed)
		{
			bScaleForward = !bScaleForward;
			fCurScaleTime = 0f;
		}
	}

	/// <summary>
	/// Shows a hint by nudging this piece from its hint tile toward the hint move tile and back
	/// until bHintMove is cleared elsewhere, then snaps it onto its hint tile.
	/// </summary>
	public IEnumerator BM_HintMoveCookie()
	{
		BM_cCookie cSelCookie = GetComponent<BM_cCookie>();
		bHintMove = true;
		iHintProcessCnt = 1;
		int iHintMvX = MonoSingleton<BM_cGameController>.Instance.m_sCookieHint.iCookieHintMvX;
		int iHintMvY = MonoSingleton<BM_cGameController>.Instance.m_sCookieHint.iCookieHintMvY;
		int iHintX = MonoSingleton<BM_cGameController>.Instance.m_sCookieHint.iCookieHintX;
		int iHintY = MonoSingleton<BM_cGameController>.Instance.m_sCookieHint.iCookieHintY;
		v3HintMovePos.x = iHintMvX * iTileSize;
		v3HintMovePos.y = -iHintMvY * iTileSize;
		v3HintMovePos.z = 0f;
		v3Direction = (v3HintMovePos - cSelCookie.trCookie.localPosition).normalized;
		// The forward target stops 65 units short of the move tile along the approach direction.
		v3HintMovePos -= v3Direction * 65f;
		while (true)
		{
			if (!cSelCookie)
			{
				yield break;
			}
			if (base.gameObject == null)
			{
				yield break;
			}
			if (!bHintMove)
			{
				v3HintMovePos.x = iHintX * iTileSize;
				v3HintMovePos.y = -iHintY * iTileSize;
				v3HintMovePos.z = 0f;
				cSelCookie.trCookie.localPosition = v3HintMovePos;
				break;
			}
			// Fixed hint speed: 4 * deltaTime * 20, i.e. 80 units per second.
			fDistance = 4f * Time.deltaTime * 20f;
			v3Direction = (v3HintMovePos - cSelCookie.trCookie.localPosition).normalized;
			if ((v3HintMovePos - cSelCookie.trCookie.localPosition).magnitude <= fDistance)
			{
				cSelCookie.trCookie.localPosition = v3HintMovePos;
				// Trace: 1 → head home, 2 → head to the short target, 3 → head home; from 4 to 50
				// no branch retargets, so the piece rests at home and the counter rises one per
				// frame.
				if (iHintProcessCnt == 1 || iHintProcessCnt == 3)
				{
					v3HintMovePos.x = iHintX * iTileSize;
					v3HintMovePos.y = -iHintY * iTileSize;
					v3HintMovePos.z = 0f;
					v3Direction = (v3HintMovePos - cSelCookie.trCookie.localPosition).normalized;
				}
				else if (iHintProcessCnt == 2)
				{
					v3HintMovePos.x = iHintMvX * iTileSize;
					v3HintMovePos.y = -iHintMvY * iTileSize;
					v3HintMovePos.z = 0f;
					v3Direction = (v3HintMovePos - cSelCookie.trCookie.localPosition).normalized;
					v3HintMovePos -= v3Direction * 65f;
				}
				else if (iHintProcessCnt > 3 && iHintProcessCnt > 50)
				{
					iHintProcessCnt = -1;
					v3HintMovePos.x = iHintMvX * iTileSize;
					v3HintMovePos.y = -iHintMvY * iTileSize;
					v3HintMovePos.z = 0f;
					v3Direction = (v3HintMovePos - cSelCookie.trCookie.localPosition).normalized;
					v3HintMovePos -= v3Direction * 65f;
				}
				iHintProcessCnt++;
			}
			else
			{
				cSelCookie.trCookie.localPosition += v3Direction * fDistance;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Tweens this piece to the target cell at speed 20, then updates the grid: it moves into an
	/// empty cell, or in a swap puts the partner into the source cell.
	/// </summary>
	public IEnumerator BM_TouchMoveCookie(int nSelIdx2, int nSelIdx1, int nTarIdx2, int nTarIdx1, bool bUserTouch, bool bscalePingpong)
	{
		Vector3 v3Pos = Vector3.zero;
		SetSpriteRendererValue();
		BM_cCookie cSelCookie = GetComponent<BM_cCookie>();
		// The target occupant is captured before moving, so the result depends on the grid at call
		// time.
		BM_cCookie cTarCookie = ((!(MonoSingleton<BM_cGameController>.Instance.m_acCookie[nTarIdx2, nTarIdx1] == null)) ? MonoSingleton<BM_cGameController>.Instance.m_acCookie[nTarIdx2, nTarIdx1] : null);
		v3Pos.x = nTarIdx1 * iTileSize;
		v3Pos.y = -nTarIdx2 * iTileSize;
		v3Pos.z = 0f;
		BM_cTweener tween = new BM_cTweener(cSelCookie.trCookie, v3Pos, 20f);
		if (bscalePingpong)
		{
			cTweenScale.BM_AddScalePingpong(cScale, base.gameObject, 1f, 1f, 1.5f, 1.5f, 0.2f, false);
		}
		if (bUserTouch)
		{
			// A user-touched piece is drawn with sortingOrder -7498 while moving and returns to
			// -7499 afterwards.
			cSelCookie.sprrdrCookie.sortingOrder = -7498;
		}
		iTarIdx1 = nTarIdx1;
		iTarIdx2 = nTarIdx2;
		bMoving = true;
		// Only a forward move, not a return move (bIsBack), marks the piece for matching.
		if (!bIsBack)
		{
			cSelCookie.iMatching = 2;
		}
		MonoSingleton<BM_cGameController>.Instance.lMovingCookie.Add(cSelCookie);
		// Steps the tween once per frame; if the piece is destroyed the coroutine exits at once.
		while (!tween.BM_Finished)
		{
			if (!cSelCookie)
			{
				yield break;
			}
			tween.Update();
			yield return null;
		}
		tween = null;
		MonoSingleton<BM_cGameController>.Instance.bShowCookieHint = false;
		MonoSingleton<BM_cGameController>.Instance.fShowCookieHintTime = 0f;
		if (bUserTouch)
		{
			cSelCookie.sprrdrCookie.sortingOrder = -7499;
		}
		bMoving = false;
		bIsBack = false;
		iTarIdx1 = -1;
		iTarIdx2 = -1;
		// Empty target: this piece takes the target cell and cSelCookie becomes null, so the
		// source cell is cleared below. Swap: only the partner's row and column change and it is
		// written into the source cell; the target cell is not written here.
		if (cTarCookie == null)
		{
			cSelCookie.iCol = nTarIdx1;
			cSelCookie.iRow = nTarIdx2;
			MonoSingleton<BM_cGameController>.Instance.m_acCookie[nTarIdx2, nTarIdx1] = cSelCookie;
			cSelCookie = cTarCookie;
		}
		else
		{
			cSelCookie = cTarCookie;
			cSelCookie.iCol = nSelIdx1;
			cSelCookie.iRow = nSelIdx2;
		}
		MonoSingleton<BM_cGameController>.Instance.m_acCookie[nSelIdx2, nSelIdx1] = cSelCookie;
		// The rename runs only when a piece now sits in the source cell.
		if (cSelCookie != null)
		{
			StringBuilder strbTemp = MonoSingleton<BM_cGameController>.Instance.m_strbIngameString;
			strbTemp.Remove(0, strbTemp.Length);
			strbTemp.Append("Cookie[");
			strbTemp.Append(cSelCookie.iRow);
			strbTemp.Append(",");
			strbTemp.Append(cSelCookie.iCol);
			strbTemp.Append("]");
			MonoSingleton<BM_cGameController>.Instance.m_acCookie[nSelIdx2, nSelIdx1].gameObject.name = strbTemp.ToString();
		}
		MonoSingleton<BM_cGameController>.Instance.lMovingCookie.Remove(GetComponent<BM_cCookie>());
	}

	/// <summary>
	/// Starts an Update-driven fall from (nSelIdx2, nSelIdx1) to (nTarIdx2, nTarIdx1); speeds come
	/// from the fields unless the target is on a spawn line, where afSpawnSpeeds supplies them.
	/// </summary>
	public void BM_AutoMoveCookie(int nSelIdx2, int nSelIdx1, int nTarIdx2, int nTarIdx1)
	{
		BM_cCookie cCookie = GetComponent<BM_cCookie>();
		bMoving = true;
		// The pipe check's result is not used here.
		MonoSingleton<BM_cGameController>.Instance.BM_CheckPipeMoveCookie(cCookie, nSelIdx2, nSelIdx1, nTarIdx2, nTarIdx1);
		if (MonoSingleton<BM_cGameController>.Instance.IsSpawnTileLine(nTarIdx2, nTarIdx1) == 1)
		{
			fMoveSpeedCookie = MonoSingleton<BM_cGameController>.Instance.afSpawnSpeeds[cCookie.iSpawnIndex, 0];
			fSumAccSpeed = MonoSingleton<BM_cGameController>.Instance.afSpawnSpeeds[cCookie.iSpawnIndex, 1];
		}
		v3MovePos.x = nTarIdx1 * iTileSize;
		v3MovePos.y = -nTarIdx2 * iTileSize;
		v3MovePos.z = 0f;
		int iBlockDir = MonoSingleton<BM_cGameController>.Instance.BM_GetBlockDir(nSelIdx2, nSelIdx1);
		if (iBlockDir == 1 || iBlockDir == 2)
		{
			cTweenScale.BM_AddScale(cScale, base.gameObject, 0.9f, 1.1f, 0.05f, null);
		}
		else
		{
			cTweenScale.BM_AddScale(cScale, base.gameObject, 1.1f, 0.9f, 0.05f, null);
		}
		iTarIdx1 = nTarIdx1;
		iTarIdx2 = nTarIdx2;
		bAutoMove = true;
	}

	/// <summary>
	/// Moves the piece to (fX, fY) with the showtime speeds and a 50 cap, then relabels it with the
	/// given cell and applies iType: 0 dies, 1 is deactivated, 2 clears bMoving; other values leave
	/// bMoving set.
	/// </summary>
	public IEnumerator BM_ShowtimeMoveCookie(int iType, int nSelIdx2, int nSelIdx1, float fX, float fY)
	{
		Vector3 v3Pos = Vector3.zero;
		BM_cCookie cSelCookie = GetComponent<BM_cCookie>();
		v3Pos.x = fX;
		v3Pos.y = fY;
		v3Pos.z = 0f;
		BM_cTweener_acc tween = new BM_cTweener_acc(cSelCookie.trCookie, v3Pos, fShowtimeMoveSpeedCookie, fShowtimeAccSpeed, fShowtimeSumAccSpeed, 50f, 0f);
		bMoving = true;
		while (!tween.BM_Finished)
		{
			if (!cSelCookie)
			{
				yield break;
			}
			if (base.gameObject == null)
			{
				yield break;
			}
			// Yields before each tween step, so the first movement happens on the next frame.
			yield return null;
			tween.Update();
		}
		tween = null;
		MonoSingleton<BM_cGameController>.Instance.bShowCookieHint = false;
		MonoSingleton<BM_cGameController>.Instance.fShowCookieHintTime = 0f;
		if (!(cSelCookie != null))
		{
			yield break;
		}
		cSelCookie.iCol = nSelIdx1;
		cSelCookie.iRow = nSelIdx2;
		StringBuilder strbTemp = MonoSingleton<BM_cGameController>.Instance.m_strbIngameString;
		strbTemp.Remove(0, strbTemp.Length);
		strbTemp.Append("Cookie[");
		strbTemp.Append(cSelCookie.iRow);
		strbTemp.Append(",");
		strbTemp.Append(cSelCookie.iCol);
		strbTemp.Append("]");
		cSelCookie.gameObject.name = strbTemp.ToString();
		if (!cSelCookie)
		{
			yield break;
		}
		switch (iType)
		{
		case 0:
			MonoSingleton<BM_cGameController>.Instance.DieCookie(2, cSelCookie, 1, 0);
			break;
		case 1:
			cSelCookie.gameObject.SetActive(false);
			break;
		case 2:
			bMoving = false;
			break;
		}
	}

	/// <summary>
	/// Moves the piece to (fX, fY) at speed 15 with no acceleration, then starts an endless shake
	/// between that point and a second point derived from the cell.
	/// </summary>
	public IEnumerator BM_MixMoveCookie(int nSelIdx2, int nSelIdx1, float fX, float fY)
	{
		Vector3 v3Pos = Vector3.zero;
		BM_cCookie cSelCookie = GetComponent<BM_cCookie>();
		v3Pos.x = fX;
		v3Pos.y = fY;
		v3Pos.z = 0f;
		BM_cTweener_acc tween = new BM_cTweener_acc(cSelCookie.trCookie, v3Pos, 15f, 0f, 0f, 50f, 0f);
		bMoving = true;
		while (!tween.BM_Finished)
		{
			if (!cSelCookie)
			{
				yield break;
			}
			if (base.gameObject == null)
			{
				yield break;
			}
			yield return null;
			tween.Update();
		}
		tween = null;
		MonoSingleton<BM_cGameController>.Instance.bShowCookieHint = false;
		MonoSingleton<BM_cGameController>.Instance.fShowCookieHintTime = 0f;
		if (cSelCookie != null)
		{
			// Example with tile 74, column 0 and row 0: fX 148 gives fTempX = 148 - 148/6 ≈ 123.3,
			// and fY -74 gives fTempY = -74 + (-74)/6 ≈ -86.3.
			float fTempX = fX - (fX - nSelIdx1 * iTileSize) / 6f;
			float fTempY = fY + (fY + nSelIdx2 * iTileSize) / 6f;
			StartCoroutine(cSelCookie.BM_shakeMoveCookie(fX, fY, fTempX, fTempY));
		}
	}

	/// <summary>
	/// Tweens to (fX, fY) at speed 5, then starts itself again with the endpoints swapped, so the
	/// piece moves back and forth until the coroutine is stopped or the object goes away.
	/// </summary>
	public IEnumerator BM_shakeMoveCookie(float fX, float fY, float fX2, float fY2)
	{
		Vector3 v3Pos = Vector3.zero;
		BM_cCookie cSelCookie = GetComponent<BM_cCookie>();
		v3Pos.x = fX;
		v3Pos.y = fY;
		v3Pos.z = 0f;
		BM_cTweener_acc tween = new BM_cTweener_acc(cSelCookie.trCookie, v3Pos, 5f, 0f, 0f, 50f, 0f);
		bMoving = true;
		while (!tween.BM_Finished)
		{
			if (!cSelCookie)
			{
				yield break;
			}
			if (base.gameObject == null)
			{
				yield break;
			}
			yield return null;
			tween.Update();
		}
		tween = null;
		MonoSingleton<BM_cGameController>.Instance.bShowCookieHint = false;
		MonoSingleton<BM_cGameController>.Instance.fShowCookieHintTime = 0f;
		if (cSelCookie != null)
		{
			StartCoroutine(cSelCookie.BM_shakeMoveCookie(fX2, fY2, fX, fY));
		}
	}

	/// <summary>
	/// Looks for the next tile from the current target (iTarIdx): first the straight block
	/// direction, then the two side diagonals; on success it stores that tile as the new target and
	/// returns true.
	/// </summary>
	private bool IsMoveNextTileCookie(int iSelIdx2, int iSelIdx1)
	{
		int iNextX = 0;
		int iNextY = 0;
		int iCurX = iTarIdx1;
		int iCurY = iTarIdx2;
		// BM_GetBlockDir gives the straight direction; GetSideDirMoving gives the two diagonals
		// for it.
		iDir[0] = MonoSingleton<BM_cGameController>.Instance.BM_GetBlockDir(iCurY, iCurX);
		iDir[1] = MonoSingleton<BM_cGameController>.Instance.GetSideDirMoving(iDir[0], 0);
		iDir[2] = MonoSingleton<BM_cGameController>.Instance.GetSideDirMoving(iDir[0], 1);
		for (int i = 0; i < 3; i++)
		{
			if (i == 0)
			{
				// Codes: 1 row+1, 2 row-1, 3 col-1, 4 col+1; diagonals 5 (col-1,row+1), 6
				// (col+1,row+1), 7 (col-1,row-1), 8 (col+1,row-1).
				switch (iDir[i])
				{
				case 1:
					iNextX = iCurX;
					iNextY = iCurY + 1;
					break;
				case 2:
					iNextX = iCurX;
					iNextY = iCurY - 1;
					break;
				case 3:
					iNextX = iCurX - 1;
					iNextY = iCurY;
					break;
				case 4:
					iNextX = iCurX + 1;
					iNextY = iCurY;
					break;
				}
			}
			else
			{
				switch (iDir[i])
				{
				case 5:
					iNextX = iCurX - 1;
					iNextY = iCurY + 1;
					break;
				case 7:
					iNextX = iCurX - 1;
					iNextY = iCurY - 1;
					break;
				case 8:
					iNextX = iCurX + 1;
					iNextY = iCurY - 1;
					break;
				case 6:
					iNextX = iCurX + 1;
					iNextY = iCurY + 1;
					break;
				}
			}
			// Candidates outside the map are skipped.
			if (iNextX < 0 || iNextX >= MonoSingleton<BM_cGameController>.Instance.m_iMapSizeW)
			{
				continue;
			}
			if (iNextY < 0 || iNextY >= MonoSingleton<BM_cGameController>.Instance.m_iMapSizeH)
			{
				continue;
			}
			// A straight step into a pipe entrance tile (iD1_34 > 0) is redirected to the cell
			// next to that pipe's out tile in its out direction, using the same four codes.
			if (i == 0 && MonoSingleton<BM_cGameController>.Instance.m_asTile[iNextY, iNextX].iD1_34 > 0)
			{
				int iPipeOutTileX = MonoSingleton<BM_cGameController>.Instance.m_asPipeInfo[MonoSingleton<BM_cGameController>.Instance.m_asTile[iNextY, iNextX].iD1_34].iPipeOutTileX;
				int iPipeOutTileY = MonoSingleton<BM_cGameController>.Instance.m_asPipeInfo[MonoSingleton<BM_cGameController>.Instance.m_asTile[iNextY, iNextX].iD1_34].iPipeOutTileY;
				switch (MonoSingleton<BM_cGameController>.Instance.m_asPipeInfo[MonoSingleton<BM_cGameController>.Instance.m_asTile[iNextY, iNextX].iD1_34].iPipeOutDir)
				{
				case 1:
					iNextX = iPipeOutTileX;
					iNextY = iPipeOutTileY + 1;
					break;
				case 2:
					iNextX = iPipeOutTileX;
					iNextY = iPipeOutTileY - 1;
					break;
				case 3:
					iNextX = iPipeOutTileX - 1;
					iNextY = iPipeOutTileY;
					break;
				case 4:
					iNextX = iPipeOutTileX + 1;
					iNextY = iPipeOutTileY;
					break;
				}
			}
			// A candidate is rejected if it is a block tile, not a cookie tile, already occupied,
			// already claimed by an incoming piece, or a diagonal onto a spawn line that
			// CanMoveCookieTile refuses.
			if (MonoSingleton<BM_cGameController>.Instance.BM_IsBlockTile(iNextY, iNextX) || !MonoSingleton<BM_cGameController>.Instance.BM_IsCookieTile(iNextY, iNextX) || !(MonoSingleton<BM_cGameController>.Instance.m_acCookie[iNextY, iNextX] == null) || MonoSingleton<BM_cGameController>.Instance.IsComingCookie(iNextY, iNextX) || (i != 0 && MonoSingleton<BM_cGameController>.Instance.IsSpawnTileLine(iNextY, iNextX) > 0 && !MonoSingleton<BM_cGameController>.Instance.CanMoveCookieTile(iCurY, iCurX, iNextY, iNextX)))
			{
				continue;
			}
			// The first accepted candidate wins, so a straight move always takes priority over the
			// diagonals.
			iTarIdx1 = iNextX;
			iTarIdx2 = iNextY;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Plays the landing clip on the target's Animation component by direction: 2 up, 3 left, 4
	/// right, anything else (including 1) down.
	/// </summary>
	public void BM_DropEndAnimation(GameObject goTarget, int iDir)
	{
		switch (iDir)
		{
		case 2:
			goTarget.GetComponent<Animation>().Play("CookieDrop_U");
			break;
		case 3:
			goTarget.GetComponent<Animation>().Play("CookieDrop_L");
			break;
		case 4:
			goTarget.GetComponent<Animation>().Play("CookieDrop_R");
			break;
		default:
			goTarget.GetComponent<Animation>().Play("CookieDrop_D");
			break;
		}
	}
}
