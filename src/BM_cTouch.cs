using UnityEngine;

/// <summary>
/// * 스테이지 화면에서 사용하는 터치에 관한 함수 집합[쿠키 터치 관련 제어 등등]
/// * Touch function set for use in Stage field
/// </summary>
public class BM_cTouch : MonoBehaviour
{
	private void OnMouseEnter()
	{ // 마우스 커서가 쿠ㅗ키 영역에 들어올 때
		#region
		// Every touch handler checks the same guards first: network wait, play state, touch scope
		// and resource state.
		if(MonoSingleton<BM_cNetwork>.Instance.bWaitResponse) return;// 응답 대기 중인 경우.
		if( MonoSingleton<BM_cGameController>.Instance.bPlayGame == false ) return;// 플레이 중이 아닐 시.
		if( MonoSingleton<BM_cGameController>.Instance.BM_CheckScopeUserTouch(
			this.GetComponent<BM_cCookie>().iRow, this.GetComponent<BM_cCookie>().iCol ) ) return;
			// 쿠키 터치가 불가능한 위치일 시.
		if( MonoSingleton<BM_cGameController>.Instance.BM_CheckDontTouch() ) return;
			// 쿠키 터치가 불가능한 리소스 상태일 시.
		
		if( MonoSingleton<BM_cGameController>.Instance.m_iItemState == 1 )
		{ // 아이템 사용 상태가 마우스 포인터로 직접 이동시키는 아이템[FIVE_SWAP]
			// With item state 1, hovering moves the drag origin onto the entered cookie.
			MonoSingleton<BM_cGameController>.Instance.m_ArriDragOriginCkTch[0] = this.GetComponent<BM_cCookie>().iRow;
			MonoSingleton<BM_cGameController>.Instance.m_ArriDragOriginCkTch[1] = this.GetComponent<BM_cCookie>().iCol;
		}

		if( MonoSingleton<BM_cGameController>.Instance.m_bTouchPressCkTch )
		{ // 화살표 출력 상황일 때.
			BM_cCookie curCookie = this.GetComponent<BM_cCookie>();
			// Entering any cookie other than the press origin cancels the arrow guide.
			if( !(MonoSingleton<BM_cGameController>.Instance.m_ArriDragOriginCkTch[0] == curCookie.iRow &&
				  MonoSingleton<BM_cGameController>.Instance.m_ArriDragOriginCkTch[1] == curCookie.iCol) )
			{ // 화살표 출력과 반응 위치 영역이 일치하지 않을 경우.
				MonoSingleton<BM_cGameController>.Instance.m_bTouchPressCkTch = false;
				MonoSingleton<BM_cGameController>.Instance.m_iTouchTypeCkTch = 0;
				MonoSingleton<BM_cGameController>.Instance.goTileGuide.SetActive(false);
			}
		}
		
		if( MonoSingleton<BM_cGameController>.Instance.m_bIsDragCkTch )
		{ // 드래그 중이었을 경우.
			BM_cCookie curCookie = this.GetComponent<BM_cCookie>();
			
			// Dragging onto a different cookie performs the swap once, then clears the drag flag
			// so more enters do nothing.
			if( !(MonoSingleton<BM_cGameController>.Instance.m_ArriDragOriginCkTch[0] == curCookie.iRow &&
				  MonoSingleton<BM_cGameController>.Instance.m_ArriDragOriginCkTch[1] == curCookie.iCol) )
			{ // 이동된 영역이 원래 영역이 아닐 경우.
				MonoSingleton<BM_cGameController>.Instance.BM_Process_MoveCookie(
					MonoSingleton<BM_cGameController>.Instance.m_ArriDragOriginCkTch[0],
					MonoSingleton<BM_cGameController>.Instance.m_ArriDragOriginCkTch[1],
					this.GetComponent<BM_cCookie>().iRow,
					this.GetComponent<BM_cCookie>().iCol);
				MonoSingleton<BM_cGameController>.Instance.m_bIsDragCkTch = false;
			}
		}
		#endregion
	} // BM_cTouch.OnMouseEnter().
	
	private void OnMouseDown()
	{ // 마우스 커서가 쿠ㅗ키 영역에서 누른 후.
		#region
		if(MonoSingleton<BM_cNetwork>.Instance.bWaitResponse) return;// 응답 대기 중인 경우.
		// Only the press checks bWaitTouch; hover and release do not.
		if( MonoSingleton<BM_cAppController>.Instance.bWaitTouch) return;// 터치 불가능 상태.
		if( MonoSingleton<BM_cGameController>.Instance.bPlayGame == false ) return;// 플레이 중이 아닐 시.
		if( MonoSingleton<BM_cGameController>.Instance.BM_CheckScopeUserTouch(
			this.GetComponent<BM_cCookie>().iRow, this.GetComponent<BM_cCookie>().iCol ) ) return;
			// 쿠키 터치가 불가능한 위치일 시.
		if( MonoSingleton<BM_cGameController>.Instance.BM_CheckDontTouch() ) return;
			// 쿠키 터치가 불가능한 리소스 상태일 시.

		if( MonoSingleton<BM_cGameController>.Instance.m_iItemState == 1 )
		{ // 아이템 사용 상태가 마우스 포인터로 직접 이동시키는 아이템[FIVE_SWAP]
			MonoSingleton<BM_cGameController>.Instance.m_ArriDragOriginCkTch[0] = this.GetComponent<BM_cCookie>().iRow;
			MonoSingleton<BM_cGameController>.Instance.m_ArriDragOriginCkTch[1] = this.GetComponent<BM_cCookie>().iCol;
		}
			
		MonoSingleton<BM_cGameController>.Instance.Init_CookieHint();
		// The origin is written again here, so the item-state 1 assignment above has the same
		// result.
		MonoSingleton<BM_cGameController>.Instance.m_ArriDragOriginCkTch[0] = this.GetComponent<BM_cCookie>().iRow;
		MonoSingleton<BM_cGameController>.Instance.m_ArriDragOriginCkTch[1] = this.GetComponent<BM_cCookie>().iCol;
		MonoSingleton<BM_cGameController>.Instance.m_bIsDragCkTch = true;
		MonoSingleton<BM_cGameController>.Instance.m_bTouchPressCkTch = true;
		#endregion
	} // BM_cTouch.OnMouseDown().
	
	private void OnMouseUp()
	{ // 마우스 커서가 쿠키 영역에서 뗀 후.
		#region
		try
		{
		if(MonoSingleton<BM_cNetwork>.Instance.bWaitResponse) return;// 응답 대기 중인 경우.
		if( MonoSingleton<BM_cGameController>.Instance.bPlayGame == false ) return;// 플레이 중이 아닐 시.
		if( MonoSingleton<BM_cGameController>.Instance.BM_CheckScopeUserTouch(
			this.GetComponent<BM_cCookie>().iRow, this.GetComponent<BM_cCookie>().iCol ) ) return;
			// 쿠키 터치가 불가능한 위치일 시.
		if( MonoSingleton<BM_cGameController>.Instance.BM_CheckDontTouch() ) return;
			// 쿠키 터치가 불가능한 리소스 상태일 시.
		
		BM_cCookie curCookie = this.GetComponent<BM_cCookie>();
		// With item state 1, releasing on the pressed cookie uses the item on that cell rather
		// than swapping.
		if( MonoSingleton<BM_cGameController>.Instance.m_iItemState == 1 && 
			MonoSingleton<BM_cGameController>.Instance.m_ArriDragOriginCkTch[0] == curCookie.iRow &&
			MonoSingleton<BM_cGameController>.Instance.m_ArriDragOriginCkTch[1] == curCookie.iCol )
		{ // 아이템 사용 상태가 마우스 포인터로 직접 이동시키는 아이템[FIVE_SWAP]이고,
			// ==> 진행 중인 아이템을 근거로 해당 셀 처리.
			MonoSingleton<BM_cGameController>.Instance.BM_PressItemBlock(
					MonoSingleton<BM_cGameController>.Instance.m_ArriDragOriginCkTch[0],
					MonoSingleton<BM_cGameController>.Instance.m_ArriDragOriginCkTch[1]);
			
			MonoSingleton<BM_cGameController>.Instance.m_bTouchPressCkTch = false;
			MonoSingleton<BM_cGameController>.Instance.m_bIsDragCkTch = false;
			return;
		}

		// A plain tap on a movable tile drives the two-tap arrow swap: the first tap shows the
		// guide, the second swaps.
		if( MonoSingleton<BM_cGameController>.Instance.m_bTouchPressCkTch && 
			MonoSingleton<BM_cGameController>.Instance.BM_IsMovingCookieTile(
			MonoSingleton<BM_cGameController>.Instance.m_ArriDragOriginCkTch[0],
			MonoSingleton<BM_cGameController>.Instance.m_ArriDragOriginCkTch[1]) )
		{ // 화살표 출력 상황이고 화살표를 출력해야할 좌표일 경우.
		  // ==>  화살표 특수 타일.
			bool bCheck = true;
			if( MonoSingleton<BM_cGameController>.Instance.m_iTouchTypeCkTch == 1 )
			{ // 현재 타일 상황이 화살표 출력 상황일 경우.
				// Tapping the guided tile again keeps the guide and returns early; the press and
				// drag flags are cleared below, as on every release.
				if( MonoSingleton<BM_cGameController>.Instance.m_iTouchYCkTch == this.GetComponent<BM_cCookie>().iRow &&
					MonoSingleton<BM_cGameController>.Instance.m_iTouchXCkTch == this.GetComponent<BM_cCookie>().iCol )
					return; // 화살표 출력 좌표와 쿠키 터치 좌표가 동일한 경우.
					
				MonoSingleton<BM_cGameController>.Instance.m_iTouchTypeCkTch = 0;
				MonoSingleton<BM_cGameController>.Instance.goTileGuide.SetActive(false);
				bCheck = MonoSingleton<BM_cGameController>.Instance.BM_Process_MoveCookie(
					MonoSingleton<BM_cGameController>.Instance.m_iTouchYCkTch,
					MonoSingleton<BM_cGameController>.Instance.m_iTouchXCkTch,
					this.GetComponent<BM_cCookie>().iRow, this.GetComponent<BM_cCookie>().iCol);
			}
			else
			{
				bCheck = false;
			}

			// A failed or first tap shows the guide at the origin unless in tutorial or item mode.
			if( bCheck == false && MonoSingleton<BM_cAppController>.Instance.m_bTutorial == false && MonoSingleton<BM_cGameController>.Instance.m_iItemState == 0 )
			{
				MonoSingleton<BM_cGameController>.Instance.m_iTouchTypeCkTch = 1;
				MonoSingleton<BM_cGameController>.Instance.m_iTouchYCkTch = MonoSingleton<BM_cGameController>.Instance.m_ArriDragOriginCkTch[0];
				MonoSingleton<BM_cGameController>.Instance.m_iTouchXCkTch = MonoSingleton<BM_cGameController>.Instance.m_ArriDragOriginCkTch[1];
				// Tiles are 74 units apart with rows going down; for example row 2, column 3 puts
				// the guide at (222, -148).
				MonoSingleton<BM_cGameController>.Instance.goTileGuide.transform.localPosition = new Vector3(
					MonoSingleton<BM_cGameController>.Instance.m_iTouchXCkTch * BM_cGameController.TILE_SIZE,
					(-MonoSingleton<BM_cGameController>.Instance.m_iTouchYCkTch) * BM_cGameController.TILE_SIZE, 0.0f);
				MonoSingleton<BM_cGameController>.Instance.goTileGuide.SetActive(true);
			}
		} // if.
		}
		finally
		{
		MonoSingleton<BM_cGameController>.Instance.m_bTouchPressCkTch = false;
		MonoSingleton<BM_cGameController>.Instance.m_bIsDragCkTch = false;
		}
		#endregion
	} // BM_cTouch.OnMouseUp().
} // End of the class[BM_cTouch].
