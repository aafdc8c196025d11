/*
 * On enable, clears the TweenAlpha's finish handlers and rewinds it to 0; on disable, jumps it to
 * 1.
 */
using UnityEngine;

public class BM_cBGController : MonoBehaviour
{
	TweenAlpha tweener;
	
	void
	Awake()
	{
	}
	
	void
	OnEnable()
	{
		if (tweener==null)
		{
			tweener = GetComponent<TweenAlpha>();
		}
		
		tweener.onFinished.Clear();
		
		tweener.tweenFactor = 0.0f;
	}
	
	void
	OnDisable()
	{
		tweener.tweenFactor = 1.0f;
	}
}
