using UnityEngine;

/// <summary>
/// Moves a transform to v3Finish at a steady fSpeed: BM_cTweener_acc with no acceleration and no
/// speed cap.
/// </summary>
public class BM_cTweener : BM_cTweener_acc
{
	public BM_cTweener( Transform trTarget, Vector3 v3Finish, float fSpeed )
		: base( trTarget, v3Finish, fSpeed, 0f, 0f, float.MaxValue, 0f )
	{
	}
}
