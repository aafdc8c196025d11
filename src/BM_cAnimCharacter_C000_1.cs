/*
 * Drives the lamp, smoke and skill-pose sprites of one boss character on top of the base character
 * animation. Awake builds the lamp and smoke child widgets when the character is the in-game boss,
 * and Start builds them when bOriginMyType is set. Both pick body and skill textures by
 * OriginBossGrade, which comes from the scene and stage number. PlayIdleAnimation starts a
 * coroutine that cycles lamp frames while the character idles or walks. StartBossSkillAnim swaps
 * in the skill pose and flashes smoke, and PlayDieAnimation schedules ChangeBody to show the
 * destroyed textures once the die clip ends.
 */
using UnityEngine;
using System.Collections;

public class BM_cAnimCharacter_C000_1 : BM_cAnimCharacter
{
	/// <summary>
	/// Body texture for the current grade; StartBossSkillAnim puts it back on CharTexture when the
	/// skill state ends.
	/// </summary>
	private Texture2D cMyTexture;
	
	protected UITexture cLampTexture;
	/// <summary>
	/// Lamp rest position recorded when the lamp is built; the idle coroutine moves the lamp back
	/// here after skill shifts.
	/// </summary>
	Vector3 v3LampPos = Vector3.zero;
	/// <summary>
	/// Frames 0 to 2 are cycled while idling; frame 3 is shown only during the skill animation.
	/// </summary>
	Texture2D[] texLamp = new Texture2D[4];
	
	Texture2D[] texSmoke = new Texture2D[2];
	/// <summary>
	/// Two smoke widgets, paired by index with texSmoke.
	/// </summary>
	UITexture[] cSmoke1 = new UITexture[2];
	
	private Animation cBossAnimation;
	private AnimationClip clip;
	
	public override void Awake()
	{
		base.Awake();
		
		// Only the in-game boss builds its decorations here; the player's own copy builds them in
		// Start once bOriginMyType is known.
		if(eCharType == BM_eCharacterType.eBOSSINGAME)
		{
			strIdleAnimName = "Boss_idle";

			// Make character Object
			for(int i=0;i<texLamp.Length;i++)
				texLamp[i] = Resources.Load(MonoSingleton<BM_cAppController>.Instance.StrbString("texture/Character/AnimSprite/Boss/C000_1/c000_1_lamp",(i+1))) as Texture2D;

			for(int i=0;i<texSmoke.Length;i++)
				texSmoke[i] = Resources.Load(MonoSingleton<BM_cAppController>.Instance.StrbString("texture/Character/AnimSprite/Boss/C000_1/c000_1_smoke",(i+1))) as Texture2D;
			
			GameObject oLamp = new GameObject("Lamp");
			oLamp.transform.parent = transform;
			// Depth -1 and the bottom pivot keep the lamp drawn behind the body, with its base 20
			// units above the character's origin.
			oLamp.transform.localPosition = new Vector3(0, 20);
			oLamp.transform.localScale = Vector3.one;
			
			cLampTexture = oLamp.AddComponent<UITexture>();
			cLampTexture.pivot = UIWidget.Pivot.Bottom;
			cLampTexture.depth = -1;
			v3LampPos = cLampTexture.transform.localPosition;
			cLampTexture.mainTexture = texLamp[0];
			cLampTexture.MakePixelPerfect();
						
			GameObject oSmoke1 = new GameObject("Smoke1");
			GameObject oSmoke2 = new GameObject("Smoke2");
			oSmoke1.transform.parent = transform;
			oSmoke2.transform.parent = transform;
			
			oSmoke1.transform.localScale = Vector3.one;
			oSmoke2.transform.localScale = Vector3.one;
			
			oSmoke1.transform.localPosition = Vector3.zero;
			oSmoke2.transform.localPosition = Vector3.zero;
			
			cSmoke1[0] = oSmoke1.AddComponent<UITexture>();
			cSmoke1[1] = oSmoke2.AddComponent<UITexture>();
						
			// Smoke stays hidden until StartBossSkillAnim shows one piece at a time.
			oSmoke1.SetActive(false);
			oSmoke2.SetActive(false);
		}
		
		// Grade 0 matches no case, so spranimBossSkill and cMyTexture are left as the base class
		// and field defaults set them.
		switch(OriginBossGrade)
		{
		case 1:
			spranimBossSkill[0] = Resources.Load("texture/Character/AnimSprite/Boss/C000_1/C000_1_1/c000_1_a1") as Texture2D;
			spranimBossSkill[1] = Resources.Load("texture/Character/AnimSprite/Boss/C000_1/C000_1_1/c000_1_a2") as Texture2D;
			break;
		case 2:
			spranimBossSkill[0] = Resources.Load("texture/Character/AnimSprite/Boss/C000_1/C000_1_2/c000_1_1_a1") as Texture2D;
			spranimBossSkill[1] = Resources.Load("texture/Character/AnimSprite/Boss/C000_1/C000_1_2/c000_1_1_a2") as Texture2D;
			break;
		case 3:
			spranimBossSkill[0] = Resources.Load("texture/Character/AnimSprite/Boss/C000_1/C000_1_3/c000_1_2_a1") as Texture2D;
			spranimBossSkill[1] = Resources.Load("texture/Character/AnimSprite/Boss/C000_1/C000_1_3/c000_1_2_a2") as Texture2D;
			break;
		}
		
		switch(OriginBossGrade)
		{
		case 1:
			cMyTexture = Resources.Load("texture/Character/AnimSprite/Boss/C000_1/C000_1_1/c000_1") as Texture2D;
			break;
		case 2:
			cMyTexture = Resources.Load("texture/Character/AnimSprite/Boss/C000_1/C000_1_2/c000_1_1") as Texture2D;
			break;
		case 3:
			cMyTexture = Resources.Load("texture/Character/AnimSprite/Boss/C000_1/C000_1_3/c000_1_2") as Texture2D;
			break;
		}
	}
	
	public override void Start()
	{
		base.Start();
		
		// Runs after base.Start so the grade texture replaces whatever the base class put on
		// CharTexture.
		if(cMyTexture != null && eCharType == BM_eCharacterType.eBOSSINGAME)
			CharTexture.mainTexture = cMyTexture;
		
		if(bOriginMyType)
		{
			strIdleAnimName = "idle_01";
			// Integer division maps five consecutive character indices to one image, e.g.
			// iCharIndex 7 gives sprCharImage[1].
			cMyTexture = MonoSingleton<BM_cAppController>.Instance.sprCharImage[iCharIndex/5].texture;
		
			// Make character Object
			for(int i=0;i<texLamp.Length;i++)
				texLamp[i] = Resources.Load(MonoSingleton<BM_cAppController>.Instance.StrbString("texture/Character/AnimSprite/Boss/C000_1/c000_1_lamp",(i+1))) as Texture2D;

			for(int i=0;i<texSmoke.Length;i++)
				texSmoke[i] = Resources.Load(MonoSingleton<BM_cAppController>.Instance.StrbString("texture/Character/AnimSprite/Boss/C000_1/c000_1_smoke",(i+1))) as Texture2D;
			
			GameObject oLamp = new GameObject("Lamp");
			oLamp.transform.parent = transform;
			oLamp.transform.localPosition = new Vector3(0, 20);
			oLamp.transform.localScale = Vector3.one;
			
			cLampTexture = oLamp.AddComponent<UITexture>();
			cLampTexture.pivot = UIWidget.Pivot.Bottom;
			cLampTexture.depth = -1;
			v3LampPos = cLampTexture.transform.localPosition;
			cLampTexture.mainTexture = texLamp[0];
			cLampTexture.MakePixelPerfect();
						
			GameObject oSmoke1 = new GameObject("Smoke1");
			GameObject oSmoke2 = new GameObject("Smoke2");
			oSmoke1.transform.parent = transform;
			oSmoke2.transform.parent = transform;
			
			oSmoke1.transform.localScale = Vector3.one;
			oSmoke2.transform.localScale = Vector3.one;
			
			oSmoke1.transform.localPosition = Vector3.zero;
			oSmoke2.transform.localPosition = Vector3.zero;
			
			cSmoke1[0] = oSmoke1.AddComponent<UITexture>();
			cSmoke1[1] = oSmoke2.AddComponent<UITexture>();
						
			oSmoke1.SetActive(false);
			oSmoke2.SetActive(false);
			
			// Always the grade-2 skill textures, matching OriginBossGrade, which returns 2
			// whenever bOriginMyType is set.
			spranimBossSkill[0] = Resources.Load("texture/Character/AnimSprite/Boss/C000_1/C000_1_2/c000_1_1_a1") as Texture2D;
			spranimBossSkill[1] = Resources.Load("texture/Character/AnimSprite/Boss/C000_1/C000_1_2/c000_1_1_a2") as Texture2D;
		}
	}
	
	public int OriginBossGrade
	{
		get
		{
			// The player's own copy always uses grade 2, whatever the scene.
			if(bOriginMyType)
				return 2;
			
			// Outside scene "0_InGame", or on any stage other than 4, 89, 319 or 169, the grade is
			// 0.
			switch(MonoSingleton<BM_cAppController>.Instance.strSceneName)
			{
			case "0_InGame":
				switch(MonoSingleton<BM_cGameController>.Instance.m_iIngameStageNum)
				{
				case 4:
					return 1;
				case 89:
				case 319:
					return 2;
				case 169:
					return 3;
				}
				break;
			}
			return 0;
		}
	}
	
	public override void PlayIdleAnimation()
	{
		base.PlayIdleAnimation();
		
		switch(eCharType)
		{
		case BM_eCharacterType.eBOSSINGAME:
			// bPlayIdleSpriteAnim keeps a second coroutine from starting while one is already
			// cycling the lamp.
			if(!bPlayIdleSpriteAnim)
				StartCoroutine(IdleSpriteAnimation());
			break;
		case BM_eCharacterType.eMYCHARACTERINGAME:
			if(bOriginMyType)
			{
				if(!bPlayIdleSpriteAnim)
					StartCoroutine(IdleSpriteAnimation());
			}
			break;
		}
	}
	
	bool bPlayIdleSpriteAnim = false;
	/// <summary>
	/// Runs only while the state is idle or walk, clearing its flag when it stops so
	/// PlayIdleAnimation can start it again.
	/// </summary>
	protected virtual IEnumerator IdleSpriteAnimation()
	{
		int iCnt = 0;
		bPlayIdleSpriteAnim = true;
		
		if(cLampTexture != null)
		{
			// Grade 3 rests 2 units left of v3LampPos and grade 0 keeps its position; other grades
			// return to v3LampPos, undoing any offset StartBossSkillAnim applied.
			switch(OriginBossGrade)
			{
			case 3:
				cLampTexture.transform.localPosition = v3LampPos + Vector3.left*2;
				break;
			case 0:
				break;
			default:
				cLampTexture.transform.localPosition = v3LampPos;
				break;
			}
		}		
		
		while(eCharAnimState == BM_eCharAnimState.eIDLE || eCharAnimState == BM_eCharAnimState.eWALK)
		{
			// A missing frame is retried on the next rendered frame at the same index.
			if(texLamp[iCnt] == null){
				yield return null;
				continue;
			}
			
			cLampTexture.mainTexture = texLamp[iCnt];
				
			yield return new WaitForSeconds(0.2f);
			iCnt++;
			
			// Wraps once iCnt passes Length-2, so with four frames the lamp cycles 0, 1, 2 and
			// never reaches the skill frame 3.
			if(iCnt > texLamp.Length-2)
				iCnt = 0;
		}
		
		bPlayIdleSpriteAnim = false;
	}
	
	protected override IEnumerator StartBossSkillAnim(bool bBoss)
	{
		int iCurImgIndex = -1;
		int iCnt = 0;
		
		// Skill lamp frame; it stays until the idle coroutine or ChangeBody replaces it.
		cLampTexture.mainTexture = texLamp[3];
		
		Vector3 v3Shift_Pos = Vector3.zero;
		Vector3 v3DoubleShiftPos = Vector3.zero;
		
		// Offsets are relative to the lamp's current position; for grade 0 both stay Vector3.zero,
		// moving the lamp to the origin.
		switch(OriginBossGrade)
		{
		case 3:
				v3Shift_Pos = cLampTexture.transform.localPosition + Vector3.left * 11;
				v3DoubleShiftPos = cLampTexture.transform.localPosition + Vector3.right * 10;
				break;
		
		case 2:
				v3Shift_Pos = cLampTexture.transform.localPosition + Vector3.right * 3;
				v3DoubleShiftPos = cLampTexture.transform.localPosition + Vector3.right * 6;
				break;
		
		case 1:
				v3Shift_Pos = cLampTexture.transform.localPosition;
				v3DoubleShiftPos = cLampTexture.transform.localPosition;
				break;
		}

		// A missing skill texture falls back to the first pose with the single shift; index 2
		// leaves the lamp where it is.
		if(spranimBossSkill[iSkill_ImgIndex] == null)
		{
			CharTexture.mainTexture = spranimBossSkill[0];
			cLampTexture.transform.localPosition = v3Shift_Pos;
		}
		else
		{
			CharTexture.mainTexture = spranimBossSkill[iSkill_ImgIndex];
			switch(iSkill_ImgIndex)
			{
			case 0:
				cLampTexture.transform.localPosition = v3Shift_Pos;
				break;
			case 1:
				cLampTexture.transform.localPosition = v3DoubleShiftPos;
				break;
			case 2:
				break;
			}
		}
		
		while(eCharAnimState == BM_eCharAnimState.eSKILL)
		{
			// iCurImgIndex starts at -1, so the first pass always re-applies the pose, and later
			// passes react when the base class changes iSkill_ImgIndex.
			if(iSkill_ImgIndex != iCurImgIndex)
			{
				if(spranimBossSkill[iSkill_ImgIndex] == null)
				{
					CharTexture.mainTexture = spranimBossSkill[0];
					cLampTexture.transform.localPosition = v3Shift_Pos;
				}
				else
				{
					CharTexture.mainTexture = spranimBossSkill[iSkill_ImgIndex];
					switch(iSkill_ImgIndex)
					{
					case 0:
						cLampTexture.transform.localPosition = v3Shift_Pos;
						break;
					case 1:
						cLampTexture.transform.localPosition = v3DoubleShiftPos;
						break;
					case 2:
						break;
					}
				}
				iCurImgIndex = iSkill_ImgIndex;
			}
					
			cSmoke1[iCnt].mainTexture = texSmoke[iCnt];
			cSmoke1[iCnt].MakePixelPerfect();
			cSmoke1[iCnt].gameObject.SetActive(true);
			
			yield return new WaitForSeconds(0.2f);
			cSmoke1[iCnt].gameObject.SetActive(false);
			iCnt++;
			// iCnt runs 0, then 1, and stays at 1, so the first smoke shows once and the second
			// repeats every 0.2 s until the skill ends.
			if(iCnt > 1)
				iCnt = 1;
		}
		
		for(int i=0;i<cSmoke1.Length;i++)
			cSmoke1[i].gameObject.SetActive(false);
		
		CharTexture.mainTexture = cMyTexture;
	}
	
	public override void PlayAppearAnimation()
	{
		base.PlayAppearAnimation();
	}
	
	public override void PlayHitAnimation()
	{
		base.PlayHitAnimation();
	}
	
	public override void PlayDieAnimation()
	{
		base.PlayDieAnimation();
		
		// Delays the body swap by the die clip's length so the destroyed sprite appears after that
		// animation finishes.
		Invoke("ChangeBody",GetComponent<Animation>()[strDieAnimName].length);
	}
	
	protected virtual void ChangeBody()
	{
		// Clearing the flag lets a later PlayIdleAnimation start the lamp cycle again.
		bPlayIdleSpriteAnim = false;
		// Grades 0 and 3 keep the current body texture; only the lamp gets its destroyed image.
		switch(OriginBossGrade)
		{
		case 1:
			CharTexture.mainTexture = Resources.Load("texture/Character/AnimSprite/Boss/C000_1/C000_1_1/c000_1_Destroy") as Texture2D;
			break;
		case 2:
			CharTexture.mainTexture = Resources.Load("texture/Character/AnimSprite/Boss/C000_1/C000_1_2/c000_1_1_Destroy") as Texture2D;
			break;
		}
		cLampTexture.mainTexture = Resources.Load("texture/Character/AnimSprite/Boss/C000_1/c000_1_lamp_Destroy") as Texture2D;
		
		transform.localEulerAngles = Vector3.zero;
		eCharAnimState = BM_eCharAnimState.eAFTERDIE;
	}
}
