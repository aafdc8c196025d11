/*
 * Turns mouse events on one puzzle block into presses and stone drags handled by the game
 * controller. The press state, drag point and touch origin are static, so all blocks share one
 * gesture. OnMouseDown records the origin and start point, OnMouseEnter moves the origin to any
 * block the pressed pointer enters, and OnMouseDrag feeds movement to a selected stone. Because
 * Unity sends OnMouseUp to the block that got OnMouseDown, a press fires only if the origin is
 * back on that block.
 */
using UnityEngine;

public class BM_cBlockTouch : MonoBehaviour
{
	/// <summary>
	/// Block X and Y of the touch origin; -1 between gestures so no block matches.
	/// </summary>
	private static int[] aiBlockToughOrigin = new int[2];
	public int iBlockBaseX;
	public int iBlockBaseY;
	
	public int iBlockGapX;
	public int iBlockGapY;
	
	private static bool bIsBlockPress = false;
	/// <summary>
	/// Stone Touch Info
	/// </summary>
	private static int iBlockTouchX;
	private static int iBlockTouchY;
	
	private static int iBlockDragX;
	private static int iBlockDragY;
	
	void OnMouseDrag()
	{
		if(MonoSingleton<BM_cNetwork>.Instance.bWaitResponse)
			return;
		
	    if (bIsBlockPress == true && MonoSingleton<BM_cGameController>.Instance.m_iStoneSelObjIdx > 0)
	    {
			// Delta since the last drag event; e.g. from (100,200) to (104,195) this gives a gap
			// of X 4, Y -5.
			iBlockGapX = (int)Input.mousePosition.x - iBlockDragX;
			iBlockGapY = (int)Input.mousePosition.y - iBlockDragY;
			
			iBlockDragX = (int)Input.mousePosition.x;
			iBlockDragY = (int)Input.mousePosition.y;
			
			// Arguments go Y then X, like the other controller calls in this class.
			MonoSingleton<BM_cGameController>.Instance.BM_MovingStonePuzObj(iBlockGapY,iBlockGapX);
	    }
	}
	
	void OnMouseEnter()
	{
		if(MonoSingleton<BM_cNetwork>.Instance.bWaitResponse)
			return;
		
		if(MonoSingleton<BM_cGameController>.Instance.BM_CheckScopeUserTouch(iBlockBaseY,iBlockBaseX))
			return;
		
		if(MonoSingleton<BM_cGameController>.Instance.BM_CheckDontTouch())
			return;
		
		// Moving onto a neighbour makes a release on the first block not match, cancelling the
		// press; re-entering the first block restores it.
		if(bIsBlockPress)
		{
			aiBlockToughOrigin[0] = iBlockBaseX;
			aiBlockToughOrigin[1] = iBlockBaseY;
		}
	}
	
	void OnMouseDown()
	{	
		if(MonoSingleton<BM_cNetwork>.Instance.bWaitResponse)
			return;
		
		if(MonoSingleton<BM_cGameController>.Instance.BM_CheckScopeUserTouch(iBlockBaseY,iBlockBaseX))
			return;
		
		if(MonoSingleton<BM_cGameController>.Instance.BM_CheckDontTouch())
			return;
		
		if(!MonoSingleton<BM_cGameController>.Instance.bPlayGame ||
			MonoSingleton<BM_cGameController>.Instance.iGameEnd > 0)
			return;
				
		if(MonoSingleton<BM_cGameController>.Instance.m_bUsingCharSkill)
			return;
		
		if(MonoSingleton<BM_cGameController>.Instance.m_bMovingMap)
			return;
		
		aiBlockToughOrigin[0] = iBlockBaseX;
		aiBlockToughOrigin[1] = iBlockBaseY;
		
		// Touch Info
		bIsBlockPress = true;
		// Starting point for the first drag delta in OnMouseDrag.
		iBlockDragX = (int)Input.mousePosition.x;
		iBlockDragY = (int)Input.mousePosition.y;
		
		// Select Object
		if(MonoSingleton<BM_cGameController>.Instance.m_bStonePuz)
		{
			if(MonoSingleton<BM_cGameController>.Instance.BM_CheckTouchStonePuz(aiBlockToughOrigin[1],aiBlockToughOrigin[0]) > 0 )
			{
			}
		}
		
		// Called on every press that passes the guards above.
		MonoSingleton<BM_cGameController>.Instance.Init_CookieHint();
	}
	
	void OnMouseUp()
	{
		try
		{
		if(MonoSingleton<BM_cNetwork>.Instance.bWaitResponse)
			return;
		
		if(MonoSingleton<BM_cGameController>.Instance.BM_CheckScopeUserTouch(iBlockBaseY,iBlockBaseX))
			return;
		
		if(MonoSingleton<BM_cGameController>.Instance.BM_CheckDontTouch())
			return;
		
		if(!MonoSingleton<BM_cGameController>.Instance.bPlayGame ||
			MonoSingleton<BM_cGameController>.Instance.iGameEnd > 0)
			return;
			
		if(MonoSingleton<BM_cGameController>.Instance.m_bUsingCharSkill)
			return;
		
		if(MonoSingleton<BM_cGameController>.Instance.m_bMovingMap)
			return;
		
		if(MonoSingleton<BM_cGameController>.Instance.bChkAutoMoveCookie || 
			MonoSingleton<BM_cGameController>.Instance.bShowtimeMatching || 
			MonoSingleton<BM_cGameController>.Instance.bShowtimePlay || 
			MonoSingleton<BM_cGameController>.Instance.lMovingCookie.size > 0)
			return;
		
		
		// Releasing a selected stone only clears the stone selection, below; no block press
		// happens in that case.
		if(bIsBlockPress)
		{
			if(MonoSingleton<BM_cGameController>.Instance.m_iStoneSelObjIdx > 0)
			{
			}
			else if(aiBlockToughOrigin[0] == iBlockBaseX &&
				aiBlockToughOrigin[1] == iBlockBaseY)
			{
				// Blocks presses while m_bPuzzleTcMoveAni is set; an item state of 1 sends the
				// press to BM_PressItemBlock instead of BM_PressBlock.
				if(!MonoSingleton<BM_cGameController>.Instance.m_bPuzzleTcMoveAni)
				{
					if(MonoSingleton<BM_cGameController>.Instance.m_iItemState == 1)
						MonoSingleton<BM_cGameController>.Instance.BM_PressItemBlock(iBlockBaseY,iBlockBaseX);
					else
						MonoSingleton<BM_cGameController>.Instance.BM_PressBlock(iBlockBaseY,iBlockBaseX);
				}
			}
		}
		}
		finally
		{
			// The press state and a selected stone are reset after every release, including one
			// that a guard ends early.
			if(bIsBlockPress && MonoSingleton<BM_cGameController>.Instance.m_iStoneSelObjIdx > 0)
			{
				MonoSingleton<BM_cGameController>.Instance.m_iStoneTouchMvX = 0;
				MonoSingleton<BM_cGameController>.Instance.m_iStoneTouchMvY = 0;
				MonoSingleton<BM_cGameController>.Instance.m_iStoneSelObjIdx = 0;
				MonoSingleton<BM_cGameController>.Instance.m_iStoneSelIdx = 0;
				MonoSingleton<BM_cGameController>.Instance.m_bStoneDontTouch = false;
			}
			aiBlockToughOrigin[0] = -1;
			aiBlockToughOrigin[1] = -1;
			iBlockDragX = 0;
			iBlockDragY = 0;
			bIsBlockPress = false;
		}
	}
}
