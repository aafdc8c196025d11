using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Class Name : BM_cSelfDestroy
/// Class Desc : 파괴되는 오브젝트 쿠키 컨트롤 클래스
/// 		   : Self Destroy Object Cookie Control Class.
/// </summary>
public class BM_cSelfDestroy : MonoBehaviour
{
	//============================================== Self Destroy 관리 ========================================================//
	#region  	 Self_Destroy Control
	public void BM_SelfDestroy(float fDelayTime)
	{	/// <summary> 포인트 쿠키의 파괴 : Self Destroy 자신의(쿠키) 게임 오브젝트 </summary>
		Destroy(this.gameObject, fDelayTime);
	}
	
	/// <summary>
	/// Returns goObj to the given pool after the delay; a delay of zero or less returns it in the
	/// same frame.
	/// </summary>
	public IEnumerator BM_SelfDestroyPool(ObjectPooling PoolObj, GameObject goObj, float fDelayTime)
	{
		if(fDelayTime > 0.0f) yield return new WaitForSeconds(fDelayTime);
		
		PoolObj.OPool_RemoveItem(goObj);
		goObj = null;
	}
	#endregion
	//============================================== Self Destroy 관리 ========================================================//
}
