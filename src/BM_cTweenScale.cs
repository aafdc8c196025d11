/*
 * Sets up NGUI TweenScale animations: either a one-shot scale to a target size with an optional
 * finish callback, or a ping-pong between two sizes that loops or plays once.
 */
using System;

using UnityEngine;


[Serializable]
public class BM_cTweenScale
{
	AnimationCallback pCallback;
	public void BM_AddScale(TweenScale tween, GameObject goTarget, float fXval, float fYval, float fDuration, AnimationCallback pHandler=null)
	{
		tween.mFactor = 0.0f;
		// Begin returns the tween it starts on goTarget and that is used from here on; z keeps the
		// current scale.
		tween = TweenScale.Begin(goTarget, fDuration, new Vector3(fXval, fYval, goTarget.transform.localScale.z));
		tween.from = goTarget.transform.localScale;
		tween.to = new Vector3(fXval, fYval, goTarget.transform.localScale.z);
		tween.style = UITweener.Style.Once;
		// The single field holds one handler, so a later call replaces the handler that earlier
		// tweens will invoke.
		pCallback = pHandler;
		
		if (pCallback!=null)
		{
			EventDelegate.Add(tween.onFinished, ImpleCallback);
		}
	}
	
	public void BM_AddScalePingpong(TweenScale tween, GameObject goTarget, float fStartX, float fStartY, float fTargetX, float fTargetY, float fDuration, bool bLoop)
	{
		tween.mFactor = 0.0f;
		tween.from = new Vector3(fStartX, fStartY, 1.0f);
		tween.to = new Vector3(fTargetX, fTargetY, 1.0f);
		// Each leg gets half the time, so one full round trip lasts fDuration; for example, 2 s
		// gives 1 s each way.
		tween.duration = fDuration * 0.5f;
		if (bLoop==true)
		{
			tween.style =UITweener.Style.PingPong;
		}
		else
		{
			tween.style =UITweener.Style.PingPongOnce;
		}
		
		tween.PlayForward();
	}
	
	void
	ImpleCallback()
	{
		if (pCallback != null)
		{
			pCallback.Invoke();
		}
	}
}
