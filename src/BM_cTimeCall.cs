using UnityEngine;

/// <summary>
/// Waits fTime seconds of game time, counted by Update; BM_Finished turns true once they passed.
/// fTime keeps the wait it was given.
/// </summary>
public class BM_cTimeCall
{
	public float fTime;
	public bool BM_Finished;
	private float fPassTime;

	public BM_cTimeCall( float fTime )
	{
		this.fTime = fTime;
		this.fPassTime = 0f;
		this.BM_Finished = false;
	}

	public void Update()
	{
		if( BM_Finished ) return;

		fPassTime += Time.deltaTime;
		if( fPassTime >= fTime )
			BM_Finished = true;
	}
}
