/*
 * Moves a Transform's localPosition in a straight line toward a fixed target, each Update adding
 * the accumulated acceleration to the per-frame step until the step passes fMaxSpeed, after which
 * speed is held at fMaxSpeed. The caller must call Update every frame and poll BM_Finished.
 */
using UnityEngine;

/// <summary>
/// - 추가 된 값에 해당하는 이동을 함. BM_cTweener 클래스와 기능 동일.
/// - Adding movement corresponding to added value. Function is the same as the BM_cTweener class.
/// </summary>
public class BM_cTweener_acc
{
	private Transform		trTarget;
	private Vector3			v3Start;
	private Vector3			v3Finish;
	private Vector3			v3Direction;
	private float			fSpeed;
	private float			fMaxSpeed;
	public	float			fCurrentSpeed;
	public	float			fAccSpeed;
	public	float			fLeftDist;
	public	float			fSumAccSpeed;
	public	float			fCkLeftDist;
	public	bool			bIsLocal;
	public	bool			BM_Finished;
	
	// start: From, finish: To
	private BM_cTweener_acc( Transform trTarget, Vector3 v3Start, Vector3 v3Finish,
							 float fSpeed, float fAccSpeed, float fSumAccSpeed, float fMaxSpeed, float fCkLeftDist )
	{
		this.trTarget = trTarget;
		this.v3Start = v3Start;
		this.v3Finish = v3Finish;
		this.v3Direction = (v3Finish - v3Start).normalized;
		this.fSpeed = fSpeed;
		this.fAccSpeed = fAccSpeed;
		this.fSumAccSpeed = fSumAccSpeed;
		this.fCurrentSpeed = fSpeed;
		this.fMaxSpeed = fMaxSpeed;
		this.fCkLeftDist = fCkLeftDist;
		this.BM_Finished = false;
	}
	
	/// <summary>
	/// Starts from the target's current localPosition, so the direction is fixed at construction.
	/// </summary>
	public BM_cTweener_acc( Transform trTarget, Vector3 v3Finish,
							float fSpeed, float fAccSpeed, float fSumAccSpeed, float fMaxSpeed, float fCkLeftDist )
			: this( trTarget, trTarget.localPosition, v3Finish, fSpeed, fAccSpeed, fSumAccSpeed, fMaxSpeed, fCkLeftDist )
	{
	}
	
	public void Update()
	{
		if( BM_Finished ) return;
		if( trTarget == null ) return;
		
		// Step per frame: with fSpeed 1, fSumAccSpeed 0.5 and deltaTime 0.02, it is 1.5 × 0.02 ×
		// 20 = 0.6 units.
		float travelSpeed = ( this.fSpeed + ( this.fSumAccSpeed * 1.0f ) ) * Time.deltaTime * 20.0f;
		
		// Snaps to the finish instead of stepping past it once the remaining distance fits in one
		// step.
		if( (v3Finish - trTarget.localPosition).magnitude <= travelSpeed )
		{
			trTarget.localPosition = this.v3Finish;
			
			if( travelSpeed > this.fMaxSpeed )
			{
				this.fSpeed = this.fMaxSpeed;
				this.fSumAccSpeed = 0;
				this.fAccSpeed = 0;
			}
			else
			{
				fSumAccSpeed += fAccSpeed;
			}
			fCurrentSpeed = this.fSpeed;
			
			this.BM_Finished = true;		// 끝나면 true된다는 얘기
			
			return;
		}
		
		trTarget.localPosition += this.v3Direction * travelSpeed;
		
		// The per-frame step, not a raw speed, is compared with fMaxSpeed.
		if( travelSpeed > this.fMaxSpeed )
		{
			this.fSpeed = this.fMaxSpeed;
			this.fSumAccSpeed = 0;
			this.fAccSpeed = 0;
		}
		else
		{
			this.fSumAccSpeed += this.fAccSpeed;
		}
		this.fCurrentSpeed = this.fSpeed;
	}
}
