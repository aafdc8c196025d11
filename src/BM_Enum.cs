using UnityEngine;
/*
 *  [Laws]
 *  [1] enumerations are all in capital letters
 *  [2] cllection has eBOOK order by character id
 *  [3] sort has 4 kind : BOOK, RECOM, RANKH, RANKL
 *  [4] localize has 2 kind : KOR, ENG
 *  [5] names in enumerations must be started with "e"
 */

public enum BM_eCookieColor
{
	/// <summary>
	/// Seven colours, 0 to 6. Every block of seven in BM_eCookieKind lists them in this same order.
	/// </summary>
	eCOOKIE_RED = 0,
	eCOOKIE_ORANGE,
	eCOOKIE_YELLOW,
	eCOOKIE_GREEN,
	eCOOKIE_BLUE,
	eCOOKIE_DARKBLUE,
	eCOOKIE_PINK,
}

public enum BM_eCookieKind
{
	/// <summary>
	/// Kinds start at 1, so 0 is never a kind. Each block of seven follows BM_eCookieColor, so kind
	/// = block * 7 + colour + 1. For example, eBLUE_COL is 2 * 7 + 4 + 1 = 19.
	/// </summary>
	eRED_NOR = 1,
	eORANGE_NOR,
	eYELLOW_NOR,
	eGREEN_NOR,
	eBLUE_NOR,
	eDARKBLUE_NOR,
	ePINK_NOR,
	
	/// <summary>
	/// Inserting or reordering any member shifts every later value and breaks the block formula.
	/// </summary>
	eRED_ROW,
	eORANGE_ROW,
	eYELLOW_ROW,
	eGREEN_ROW,
	eBLUE_ROW,
	eDARKBLUE_ROW,
	ePINK_ROW,
	
	eRED_COL,
	eORANGE_COL,
	eYELLOW_COL,
	eGREEN_COL,
	eBLUE_COL,
	eDARKBLUE_COL,
	ePINK_COL,
	
	eRED_CHGC,
	eORANGE_CHGC,
	eYELLOW_CHGC,
	eGREEN_CHGC,
	eBLUE_CHGC,
	eDARKBLUE_CHGC,
	ePINK_CHGC,
	
	eRED_3X3,
	eORANGE_3X3,
	eYELLOW_3X3,
	eGREEN_3X3,
	eBLUE_3X3,
	eDARKBLUE_3X3,
	ePINK_3X3,
	
	eRED_ROW_CHGC,
	eORANGE_ROW_CHGC,
	eYELLOW_ROW_CHGC,
	eGREEN_ROW_CHGC,
	eBLUE_ROW_CHGC,
	eDARKBLUE_ROW_CHGC,
	ePINK_ROW_CHGC,
	
	eRED_COL_CHGC,
	eORANGE_COL_CHGC,
	eYELLOW_COL_CHGC,
	eGREEN_COL_CHGC,
	eBLUE_COL_CHGC,
	eDARKBLUE_COL_CHGC,
	ePINK_COL_CHGC,
	
	eRED_CHGC_CHGC,
	eORANGE_CHGC_CHGC,
	eYELLOW_CHGC_CHGC,
	eGREEN_CHGC_CHGC,
	eBLUE_CHGC_CHGC,
	eDARKBLUE_CHGC_CHGC,
	ePINK_CHGC_CHGC,
	
	eRED_3X3_CHGC,
	eORANGE_3X3_CHGC,
	eYELLOW_3X3_CHGC,
	eGREEN_3X3_CHGC,
	eBLUE_3X3_CHGC,
	eDARKBLUE_3X3_CHGC,
	ePINK_3X3_CHGC,

	/// <summary>
	/// Pinned at 64, right after ePINK_3X3_CHGC at 63. A tenth block of seven would start at 64 and
	/// share its value.
	/// </summary>
	eRAINBOW = 64,
}

public enum BM_eSortType
{
    /// <summary>
    /// Law [3] allows these four sort kinds. eBOOK is 0, so it is the default.
    /// </summary>
    eBOOK = 0,
    eRECOM,
    eRANKH,
    eRANKL,
}

public enum BM_eLocalizeType
{
    eKOR,       //국문
    eENG        //영문
}


public enum BM_eCurrentScrollDirection
{
    /// <summary>
    /// The values are -1, 0 and 1, so a member can be used as the sign of a horizontal offset.
    /// </summary>
    eLEFT = -1,     //좌로 드래그
    eNONE,          //드래그 아님
    eRIGHT          //우로 드래그    
};

/// <summary>
/// Names and values match BM_eCurrentScrollDirection, so a cast between the two keeps the meaning.
/// </summary>
public enum BM_eDragDirection
{
    eLEFT = -1,     //좌로 드래그
    eNONE,          //드래그 아님
    eRIGHT          //우로 드래그    
};

public enum BM_eMsgboxType
{
    eMSG_YESNO = 0,         //좌측에 Yes 버튼 우측에 No 버튼으로 출력
    eMSG_ACCEPTREFUSE,      //좌측에 수락 버튼 우측에 거절 버튼으로 출력
    eMSG_OK,                //OK 버튼 하나만 출력
    eMSG_NONE,           //메시지 박스 출력 X
    eMSG_CANCEL,         //우측에 취소만 있는 거 (구매하기 클릭 시 등장하는 창)
    eMSG_ONLYOK,            //확인 버튼만 나오고 별다른 로직은 없음
    eMSG_OKNO,               //확인 / 취소 버튼이 나오고, 좌 or 우에 이미지가 나옴
    eMSG_SERVERCLOSE,           //Server closing popup
}

public enum BM_eNumberStyle
{
    eNONE,      //출력형태 - x
    eUSECOMMA,  //출력형태 - ,
    eUSESPACE   //출력형태 - 공백

}

public enum BM_eFontSort
{
    eLEFT,          //left sorted
    eCENTER,        //center sorted
    eRIGHT          //right sorted
}

public enum BM_eWindowMode
{
	/// <summary>
	/// 0 is the default value, so a field never assigned reads as no window open.
	/// </summary>
	eNOTOPENED = 0,
	eCHARMANAGER,
	eCHARCOLLECT,
	eCHARINFO,
	eSHOP,
	eFRIEND,
	eSETTING,
    eMESSAGE,
    eDIALOG,
    eSTAGEVIEW,
    eMINIMAP,
}

// for charter
public enum BM_eCharacterType
{
    eMYCHARACTERINGAME = 0,
    eBOSSINGAME,
    eMYCHARACTERWORLDMAP,
    eBOSSWORLDMAP,
    eSETLOBBYSHELF,
    eSETUI
}

public enum BM_eCharAnimState
{
    /// <summary>
    /// 0 is the default value, so an unassigned state reads as idle.
    /// </summary>
    eIDLE = 0,      // Basically.
    eWALK,          // Walking.
    eTOUCH,         // Toucking.
    eSKILL,         // Playing skill animation.
    eAPPEAR,        // Appearing.
    eHIT,           // Hit.
    eDIE,           // Die.
    eAFTERDIE,      // Behavior after die.
}

public enum BM_eAnimState
{
    eIDLE = 0,      // Basically.
    eTOUCH,         // Toucking.
    eSTOP           // Stop.
}

public enum BM_eLobbyCamState
{
    eINNERCAM = 0,      // Inner camera.
    eMAINCAM            // Main camera.
}
