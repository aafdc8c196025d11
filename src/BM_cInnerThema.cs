/*
 * Drives a world-map gate: enabling it starts its legacy Animation and BM_cSpriteAnimation
 * components, and in the main theme it shows them in their opened end state only once the player's
 * progress reaches the world's starting stage. The main path may also spawn a gate spark particle
 * once and then reuse it, hiding it again on disable. A click that no drag, pending fade or
 * earlier click blocks sets the shared static bClicked flag, plays a sound and schedules
 * InvokeInnerToMain half a second later, which fades the world map camera. Enabling, clicking and
 * the delayed fade all return early when iWldSceneNum is 2 or more.
 */
using UnityEngine;

public class BM_cInnerThema : MonoBehaviour
{
    public enum _eSwitchThemaType
    {
        eMAIN,
        eINNERENTER,
        eINNEROUTER
    }

	/// <summary>
	/// eMAIN makes the display depend on stage progress and owns the spark particle; eINNERENTER
	/// and eINNEROUTER play everything on enable and reset their sprites on disable.
	/// </summary>
	public _eSwitchThemaType eThmType = _eSwitchThemaType.eMAIN;
	
    public Animation[] _PlayAnims;
	
	public string strKeyPlayAnimName;		// store AnimName of _PlayAnims to fitst of elements
	
	public GameObject goGateSpark;
	/// <summary>
	/// Clone of goGateSpark made on the first qualifying CreateEnterParticle call, then kept and
	/// reactivated instead of being created again.
	/// </summary>
	private GameObject goGateSparkParticle;
	
    private BM_cSpriteAnimation _keySprAnim;
    public BM_cSpriteAnimation[] _SprAnims;

    private Animation _keyPlayAnim;

    //해당 스테이지의 문이 열려있지 않다면 닫혀있는 이미지로 표시함.
    private bool IsOpen
    {
        get
        {
            // Inner gate types count as open whatever the progress.
            if (eThmType != _eSwitchThemaType.eMAIN)
            {
                return true;
            }

            // Open when progress exceeds iStartInStageNum - 1; with a start stage of 10, progress
            // 10 opens the gate and progress 9 does not.
            if (MonoSingleton<BM_cAppController>.Instance.iProgressStageNum > MonoSingleton<BM_cWorldMapController>.Instance.sWorldManager.iStartInStageNum - 1)
            {
                return true;
            }
            return false;
        }
    }

    void OnEnable()
    {
		// A key animation is picked only when a clip name exists, because the open path indexes
		// that animation by the name.
		if (!string.IsNullOrEmpty(strKeyPlayAnimName))
		    _keyPlayAnim = _PlayAnims[0];
		
        switch (eThmType)
        {
            case _eSwitchThemaType.eINNERENTER:
            case _eSwitchThemaType.eINNEROUTER:
                PlaySpriteAnimationOrAnimation(true);
                break;
            case _eSwitchThemaType.eMAIN:
                PlaySpriteAnimationOrAnimation();
                break;
        }
    }
	
    /// <summary>
    /// With bShow true every play animation starts and every sprite animation is enabled without
    /// any check; with bShow false (the main gate) nothing happens while the gate is locked, and an
    /// open gate is shown already in its end state.
    /// </summary>
    private void PlaySpriteAnimationOrAnimation(bool bShow = false)
    {
        if (MonoSingleton<BM_cAppController>.Instance.iWldSceneNum >= 2)
            return;
        
        if (!bShow)
        {
            // When both a key animation and a key sprite animation are set, the main path does
            // nothing.
            if (_keyPlayAnim != null && _keySprAnim != null)
                return;

            if (IsOpen)
            {
                if (eThmType == _eSwitchThemaType.eMAIN)
                    CreateEnterParticle();

                if (_keySprAnim != null)
                {
                    // The key sprite is set to its last idle frame, and element 0 of _SprAnims is
                    // skipped below, so only the later sprite animations start.
                    _keySprAnim.gameObject.GetComponent<SpriteRenderer>().sprite = _keySprAnim.sprIdleSprites[_keySprAnim.sprIdleSprites.Length - 1];

                    for (int i = 1; i < _SprAnims.Length; i++)
                        _SprAnims[i].enabled = true;

                    //플레이 애니메이션이 있으면 처리하도록한다.
                    for(int i=0; i<_PlayAnims.Length; i++)
                    {
                        _PlayAnims[i].Play();
                    }
                }
                else if (_keyPlayAnim != null)
                {
                    for(int i=0; i<_PlayAnims.Length; i++)
                    {
						// The key animation is left out of Play so it is not restarted; instead
						// its state's normalizedTime is set to 1 after the loop.
						if (_keyPlayAnim == _PlayAnims[i])
							continue;
						
                        _PlayAnims[i].Play();
                    }

                    // Indexing by strKeyPlayAnimName requires the key animation to contain a clip
                    // with exactly that name.
                    _keyPlayAnim[strKeyPlayAnimName].normalizedTime = 1.0f; // To Last Frame

                    for (int i = 0; i < _SprAnims.Length; i++)
                        _SprAnims[i].enabled = true;
                }
            }
        }
        else
        {
            for(int i=0; i<_PlayAnims.Length; i++)
            {
                _PlayAnims[i].Play();
            }
                
            for (int i = 0; i < _SprAnims.Length; i++)
                _SprAnims[i].enabled = true;
        }
    }

    /// <summary>
    /// Returns without a particle when free play is off and progress is below the start stage, or
    /// when the map is not in its main theme; otherwise it creates the spark on first use and makes
    /// sure it is active.
    /// </summary>
    private void CreateEnterParticle()
    {
        //현재 게임을 진행하는 사람의 스테이지와 비교해서 입장 가능 여부를 체크함.

        if (MonoSingleton<BM_cWorldMapController>.Instance.IsFreePlay == false && MonoSingleton<BM_cAppController>.Instance.iProgressStageNum < MonoSingleton<BM_cWorldMapController>.Instance.sWorldManager.iStartInStageNum)
        {
            return;
        }
        
        if (MonoSingleton<BM_cWorldMapController>.Instance.bMainThema == true)
        {
            if (goGateSpark == null)
            {
                return;
            }

            if (goGateSparkParticle == null)
            {
                goGateSparkParticle = (GameObject)GameObject.Instantiate(goGateSpark);
                goGateSparkParticle.transform.parent = this.transform;
                // Sorting order 1 draws the particle in front of sorting-order-0 renderers in the
                // same sorting layer.
                goGateSparkParticle.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = 1;
                
                // Both branches place the particle at the same offset, 200 units below the gate in
                // local space.
                switch (MonoSingleton<BM_cAppController>.Instance.iWldSceneNum)
                {
                    case (int)BM_cAppController.BM_WORLDSCENENUM.SAGA:
                        goGateSparkParticle.transform.localPosition = Vector3.down * 200.0f;
                        break;
                    default:
						goGateSparkParticle.transform.localPosition = Vector3.down * 200.0f;
                        break;
                }
            }

            // Needed on each enable because OnDisable deactivates the particle without destroying
            // it.
            if (goGateSparkParticle.activeInHierarchy == false)
            {
                goGateSparkParticle.SetActive(true);
            }
        }
    }

    void OnDisable()
    {
        // Inner gates put each sprite animation back on its first idle frame, disable it and stop
        // every play animation, so the next enable starts from the beginning; the main gate only
        // hides its spark.
        if (eThmType != _eSwitchThemaType.eMAIN)
        {
            for (int i = 0; i < _SprAnims.Length; i++)
            {
                _SprAnims[i].GetComponent<SpriteRenderer>().sprite = _SprAnims[i].sprIdleSprites[0]; 
                _SprAnims[i].enabled = false;
            }

            // To StopAnimation
            for(int i=0; i<_PlayAnims.Length; i++)
            {
                _PlayAnims[i].Stop();
            }
        }
        else
        {
            // Remained Effect
            if (goGateSparkParticle != null && goGateSparkParticle.activeSelf == true)
            {
                goGateSparkParticle.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Static, so a click on any gate blocks clicks on every gate instance; within this class it is
    /// set to false only on the locked-gate path.
    /// </summary>
    public static bool bClicked = false;
    
    void OnClick()
    {
		if (MonoSingleton<BM_cAppController>.Instance.iWldSceneNum >= 2)
			return;
		
        if (bClicked == true)   return;
		
		if (MonoSingleton<BM_cWorldMapController>.Instance.bStopDrag() == true)
			return;
		
        // A pending InvokeInnerToMain means the fade is already scheduled, so taps during the 0.5
        // second delay are ignored.
        if (IsInvoking("InvokeInnerToMain") == true)
            return;

        if (MonoSingleton<BM_cWorldMapController>.Instance.bMainThema)
        {
            //현재 게임을 진행하는 사람의 스테이지와 비교해서 입장 가능 여부를 체크함.
            if (MonoSingleton<BM_cWorldMapController>.Instance.IsFreePlay == false && MonoSingleton<BM_cAppController>.Instance.iProgressStageNum < MonoSingleton<BM_cWorldMapController>.Instance.sWorldManager.iStartInStageNum-1)
            {
                bClicked = false;
                return;
            }
			
			// 'Clicked Load' 를 고려하여 파티클 최초 1회는 활성시킨다.
			if (goGateSparkParticle == null && MonoSingleton<BM_cAppController>.Instance.m_bFreePlay == true && eThmType == _eSwitchThemaType.eMAIN)
				CreateEnterParticle();
		}

        // Set before the delayed fade, so any later click on any gate returns at the top.
        bClicked = true;    // GoLoading Before
        MonoSingleton<BM_cSceneController>.Instance.bNotChageScene = true;

        for (int i = 0; i < _SprAnims.Length; i++)
            _SprAnims[i].enabled = true;
			
        // 효과음 재생
        if (MonoSingleton<BM_cWorldMapController>.Instance.bMainThema)
        {
            // Only the SAGA and POP scenes have an opening sound; any other scene number plays
            // nothing.
            switch (MonoSingleton<BM_cAppController>.Instance.iWldSceneNum)
            {
                case (int)BM_cAppController.BM_WORLDSCENENUM.SAGA:
                    MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(BM_cAppController.BM_SOUNDLIST_SE.OPENWORLD2, 0);
                    break;
                case (int)BM_cAppController.BM_WORLDSCENENUM.POP:
                    MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(BM_cAppController.BM_SOUNDLIST_SE.OPENWORLD, 0);
                    break;
            }
        }

        // The method is called by its name string, so renaming InvokeInnerToMain would break both
        // this Invoke and the IsInvoking check above without any compile error.
        Invoke("InvokeInnerToMain", 0.5f);
    }

    void InvokeInnerToMain()
    {
        // Checked again because the scene number may change during the half-second delay.
        if (MonoSingleton<BM_cAppController>.Instance.iWldSceneNum >= 2)
            return;

        MonoSingleton<BM_cWorldMapController>.Instance.FadeCamera();
    }
}
