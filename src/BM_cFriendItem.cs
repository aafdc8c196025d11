using UnityEngine;

/// <summary>
/// PVP 참여자 데이터
/// </summary>
[System.Serializable]
public class BM_cFriendItem : IReuseCellData
{
    /// <summary>
    /// Position used by the reusable cell list. The other fields are plain serialized data for one
    /// participant.
    /// </summary>
    public int Index { get; set; }

    /// <summary>
    /// 참여자 이름
    /// </summary>
    public string strFriendUserName;

    /// <summary>
    /// 참여자 얼굴 이미지
    /// </summary>
    public Texture2D texUserFace;

    /// <summary>
    /// 참여자 스테이지 진행도
    /// </summary>
    public int iMaxStageNum;

    /// <summary>
    /// 우정하트 보냄 여부
    /// </summary>
    public int iSendAskHeart;

    /// <summary>
    /// 계정 ID
    /// </summary>
    public long lFriendAccount;

    /// <summary>
    /// 랭킹
    /// </summary>
    public int iFriendRank;
}
