using UnityEngine;


[System.Serializable]
public class BM_cItemPVPResult : IReuseCellData
	{
		public string 		strResultUserName;
		public Texture2D 	userTexture;
		/// <summary>
		/// -1 marks that no extra PVP reward was earned; this also applies to the two score fields
		/// below.
		/// </summary>
		public int 	   		iPvpGetSpring;				// PVP처럼 추가점수가 발생한 경우에 획득한 봄가루 : 평소에는 -1
		public int 	   		iPvpGetScore;				// PVP처럼 추가점수가 발생한 경우에 획득한 점수 : 평소에는 -1
		public int	   		iPvpGetScoreBonus;			// PVP처럼 추가된 추천점수가 발생한 경우에 획득한 점수 : 평소에는 -1
		public int	   		iPvpRank;					// PVP의 경우 발생하는 랭킹
		public int			iPvpMedalNum;				// PVP 도전 결과 획득한 메달(뱃지) 개수
		public bool    		bMyResultItem;				// 나의 결과 이면 true
		public bool    		bBackBlueHeart;				// 블루 하트인지 판단하는 변수
		public string  		strUserID;					// PVP도전 유저 결과 선택 시 그 유저정보를 갖고있음
		public bool    		bWin;						// PVP 이겼는지 졌는지 표시

		/// <summary>
		/// Set through IReuseCellData so reused list cells can find their row.
		/// </summary>
		public int 	   Index { get; set; }

	}
