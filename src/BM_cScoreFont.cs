using UnityEngine;
using System.Text;

/// <summary>
/// Score numbers drawn with the score font (BM_cAppController.sprScoreFont: digits 0 to 9, then
/// the comma), and the digit grouping that the labels share.
/// </summary>
public class BM_cScoreFont : MonoBehaviour
{
	const int COMMA_SPRITE = 10;

	// e.g. BM_FormatString("1234567", ",", 3) gives "1,234,567"; a leading minus stays in front.
	public static string BM_FormatString(string strNum, string strMark, int iGroup)
	{
		int iStart = (strNum.Length > 0 && strNum[0] == '-') ? 1 : 0;
		StringBuilder sb = new StringBuilder(strNum);
		for (int i = strNum.Length - iGroup; i > iStart; i -= iGroup)
		{
			sb.Insert(i, strMark);
		}
		return sb.ToString();
	}

	/// <summary>
	/// Draws iNumber under trParent at v2Pos, iGap units between digits. After fDelay it moves by
	/// v2Move over fMoveTime, scales from v2Scale1 to v2Scale2 over fScaleTime1 and then to
	/// v2Scale3 over fScaleTime2, fades out over the last fFadeTime, and is gone after fLifeTime.
	/// </summary>
	public static void BM_DrawScoreFont(Transform trParent, int iGap, int iNumber, BM_eFontSort eSort,
		int iSortingOrder, BM_eNumberStyle eStyle, float fLifeTime, Vector2 v2Pos, Vector2 v2Move, float fMoveTime,
		Vector2 v2Scale1, Vector2 v2Scale2, float fScaleTime1, Vector2 v2Scale3, float fScaleTime2,
		float fAlpha, float fDelay, float fFadeTime = 0f)
	{
		string strNum = iNumber.ToString();
		switch (eStyle)
		{
		case BM_eNumberStyle.eUSECOMMA:	strNum = BM_FormatString(strNum, ",", 3);	break;
		case BM_eNumberStyle.eUSESPACE:	strNum = BM_FormatString(strNum, " ", 3);	break;
		}

		GameObject goScore = new GameObject("ScoreFont");
		goScore.layer = trParent.gameObject.layer;
		goScore.transform.parent = trParent;
		goScore.transform.localPosition = new Vector3(v2Pos.x, v2Pos.y, 0f);
		goScore.transform.localScale = new Vector3(v2Scale1.x, v2Scale1.y, 1f);

		// The first digit sits at 0 for eLEFT; eCENTER and eRIGHT shift the row left.
		float fStartX = 0f;
		if (eSort == BM_eFontSort.eCENTER)		fStartX = -(strNum.Length - 1) * iGap * 0.5f;
		else if (eSort == BM_eFontSort.eRIGHT)	fStartX = -(strNum.Length - 1) * iGap;

		Sprite[] asprFont = MonoSingleton<BM_cAppController>.Instance.sprScoreFont;
		BM_cScoreFont cScore = goScore.AddComponent<BM_cScoreFont>();
		cScore.asprrdrDigit = new SpriteRenderer[strNum.Length];
		for (int i = 0; i < strNum.Length; i++)
		{
			GameObject goDigit = new GameObject(strNum[i].ToString());
			goDigit.layer = goScore.layer;
			goDigit.transform.parent = goScore.transform;
			goDigit.transform.localPosition = new Vector3(fStartX + i * iGap, 0f, 0f);
			goDigit.transform.localScale = Vector3.one;

			SpriteRenderer sprrdr = goDigit.AddComponent<SpriteRenderer>();
			int iSprite = (strNum[i] == ',') ? COMMA_SPRITE : strNum[i] - '0';
			if (asprFont != null && iSprite >= 0 && iSprite < asprFont.Length)
				sprrdr.sprite = asprFont[iSprite];
			sprrdr.sortingOrder = iSortingOrder;
			sprrdr.color = new Color(1f, 1f, 1f, fAlpha);
			cScore.asprrdrDigit[i] = sprrdr;
		}

		cScore.v3Start = goScore.transform.localPosition;
		cScore.v2Move = v2Move;			cScore.fMoveTime = fMoveTime;
		cScore.v2Scale1 = v2Scale1;		cScore.v2Scale2 = v2Scale2;		cScore.v2Scale3 = v2Scale3;
		cScore.fScaleTime1 = fScaleTime1;	cScore.fScaleTime2 = fScaleTime2;
		cScore.fAlpha = fAlpha;			cScore.fDelay = fDelay;
		cScore.fLifeTime = fLifeTime;	cScore.fFadeTime = fFadeTime;
	}

	SpriteRenderer[] asprrdrDigit;
	Vector3 v3Start;
	Vector2 v2Move, v2Scale1, v2Scale2, v2Scale3;
	float fMoveTime, fScaleTime1, fScaleTime2, fAlpha, fDelay, fLifeTime, fFadeTime;
	float fTime = 0f;

	void Update()
	{
		fTime += Time.deltaTime;
		if (fTime >= fDelay + fLifeTime)
		{
			Destroy(gameObject);
			return;
		}
		float t = fTime - fDelay;
		if (t < 0f)
			return;

		float fMove = (fMoveTime > 0f) ? Mathf.Clamp01(t / fMoveTime) : 1f;
		transform.localPosition = v3Start + new Vector3(v2Move.x * fMove, v2Move.y * fMove, 0f);

		Vector2 v2From = v2Scale1, v2To = v2Scale2;
		float fScale = (fScaleTime1 > 0f) ? t / fScaleTime1 : 1f;
		if (fScale >= 1f)
		{
			v2From = v2Scale2;	v2To = v2Scale3;
			fScale = (fScaleTime2 > 0f) ? Mathf.Clamp01((t - fScaleTime1) / fScaleTime2) : 0f;
		}
		transform.localScale = new Vector3(v2From.x + (v2To.x - v2From.x) * fScale, v2From.y + (v2To.y - v2From.y) * fScale, 1f);

		if (fFadeTime > 0f && t > fLifeTime - fFadeTime)
		{
			float a = fAlpha * (fLifeTime - t) / fFadeTime;
			for (int i = 0; i < asprrdrDigit.Length; i++)
				asprrdrDigit[i].color = new Color(1f, 1f, 1f, a);
		}
	}
}
