/*
 * Scans the loaded map and uses Resources.Load to preload only the effect prefabs the current
 * stage can need, caching each in m_agoIngameEffect or m_agoCharEffect at a fixed slot index. A
 * slot is loaded only while it is still null, so repeated calls, or calls after a slot was filled
 * elsewhere, never load the same prefab twice. BM_LoadIngameEFMapData walks every tile row by row
 * and picks slots from the tile fields. It then checks stage-wide state: the PVP stage number, the
 * mirror, mug, arrow and volcano lists, and the milk flag. BM_LoadCharEFMapData makes the same
 * walk for a single character effect. Both read m_asTile and these lists, so they only give a
 * useful result once that map state has been filled in.
 */
using System;
using UnityEngine;

public partial class BM_cGameController : MonoSingleton<BM_cGameController>
{
	/// <summary>
	/// Loads prefabs into slots as high as 112, so m_agoIngameEffect needs at least 113 elements or
	/// an index exception is thrown. m_iMapSizeH and m_iMapSizeW must also fit within the bounds of
	/// m_asTile.
	/// </summary>
	private void BM_LoadIngameEFMapData()
	{
		for (int i = 0; i < this.m_iMapSizeH; i++)
		{
			for (int j = 0; j < this.m_iMapSizeW; j++)
			{
				_sTileInfo tileInfo = this.m_asTile[i, j];
				if (tileInfo.iD0_1 > 0)
				{
					// Maps iD0_1 values 1 to 5 onto slots 42 to 46. For example, iD0_1 = 3 gives
					// 42 + 3 - 1 = 44, the Right prefab. A value of 6 or more matches no case and
					// loads nothing.
					switch (42 + tileInfo.iD0_1 - 1)
					{
					case 42:
						if (this.m_agoIngameEffect[42] == null)
						{
							this.m_agoIngameEffect[42] = (Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_042_WaterIn_Top"));
						}
						break;
					case 43:
						if (this.m_agoIngameEffect[43] == null)
						{
							this.m_agoIngameEffect[43] = (Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_043_WaterIn_Bottom"));
						}
						break;
					case 44:
						if (this.m_agoIngameEffect[44] == null)
						{
							this.m_agoIngameEffect[44] = (Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_044_WaterIn_Right"));
						}
						break;
					case 45:
						if (this.m_agoIngameEffect[45] == null)
						{
							this.m_agoIngameEffect[45] = (Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_045_WaterIn_Left"));
						}
						break;
					case 46:
						if (this.m_agoIngameEffect[46] == null)
						{
							this.m_agoIngameEffect[46] = (Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_046_WaterIn_4Side"));
						}
						break;
					}
				}
				if (tileInfo.iD0_2 > 0)
				{
					// Same scheme with base 47, so iD0_2 values 1 to 5 fill slots 47 to 51. For
					// example, iD0_2 = 2 gives 48. The order of directions differs from the iD0_1
					// group, so each direction's slot has to be read from its own case.
					switch (47 + tileInfo.iD0_2 - 1)
					{
					case 47:
						if (this.m_agoIngameEffect[47] == null)
						{
							this.m_agoIngameEffect[47] = (Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_047_WaterOut_Bottom"));
						}
						break;
					case 48:
						if (this.m_agoIngameEffect[48] == null)
						{
							this.m_agoIngameEffect[48] = (Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_048_WaterOut_Top"));
						}
						break;
					case 49:
						if (this.m_agoIngameEffect[49] == null)
						{
							this.m_agoIngameEffect[49] = (Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_049_WaterOut_Left"));
						}
						break;
					case 50:
						if (this.m_agoIngameEffect[50] == null)
						{
							this.m_agoIngameEffect[50] = (Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_050_WaterOut_Right"));
						}
						break;
					case 51:
						if (this.m_agoIngameEffect[51] == null)
						{
							this.m_agoIngameEffect[51] = (Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_051_WaterOut_4Side"));
						}
						break;
					}
				}
				// Any value from 1 to 3 loads all four slots 52 to 55 together, whichever value it
				// is. A value of 4 or more loads none of them.
				if (tileInfo.i4B_123 > 0 && tileInfo.i4B_123 <= 3)
				{
					if (this.m_agoIngameEffect[52] == null)
					{
						this.m_agoIngameEffect[52] = (Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_052_BlockBreak_01"));
					}
					if (this.m_agoIngameEffect[53] == null)
					{
						this.m_agoIngameEffect[53] = (Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_053_BlockBreak_02"));
					}
					if (this.m_agoIngameEffect[54] == null)
					{
						this.m_agoIngameEffect[54] = (Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_054_BlockBreak_03"));
					}
					if (this.m_agoIngameEffect[55] == null)
					{
						this.m_agoIngameEffect[55] = (Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_055_BlockBreak_04"));
					}
				}
				// i6B_123 is split into ranges. Values 1 to 5 share slots 65 to 68, 6 uses slot
				// 64, 7 uses slot 62, and 11 to 16 use slots 108 and 109. The values 8, 9, 10 and
				// anything above 16 load nothing here.
				if (tileInfo.i6B_123 > 0)
				{
					if (tileInfo.i6B_123 >= 1 && tileInfo.i6B_123 <= 5)
					{
						if (this.m_agoIngameEffect[65] == null)
						{
							this.m_agoIngameEffect[65] = (Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_065_BlockBreak_Step_01"));
						}
						if (this.m_agoIngameEffect[66] == null)
						{
							this.m_agoIngameEffect[66] = (Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_066_BlockBreak_Step_02"));
						}
						if (this.m_agoIngameEffect[67] == null)
						{
							this.m_agoIngameEffect[67] = (Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_067_BlockBreak_Step_03"));
						}
						if (this.m_agoIngameEffect[68] == null)
						{
							this.m_agoIngameEffect[68] = (Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_068_BlockBreak_Step_04"));
						}
					}
					else if (tileInfo.i6B_123 == 6)
					{
						if (this.m_agoIngameEffect[64] == null)
						{
							this.m_agoIngameEffect[64] = (Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_064_TieRelease"));
						}
					}
					else if (tileInfo.i6B_123 == 7)
					{
						if (this.m_agoIngameEffect[62] == null)
						{
							this.m_agoIngameEffect[62] = (Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_062_StealBlock_Break"));
						}
					}
					else if (tileInfo.i6B_123 >= 11 && tileInfo.i6B_123 <= 16)
					{
						if (this.m_agoIngameEffect[108] == null)
						{
							this.m_agoIngameEffect[108] = (Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_108_ice_Particle_01"));
						}
						if (this.m_agoIngameEffect[109] == null)
						{
							this.m_agoIngameEffect[109] = (Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_109_ice_Particle_02"));
						}
					}
				}
			}
		}
		// The checks from here on run once per call, after the tile loop, because they depend on
		// stage-wide state rather than on any single tile.
		if (this.m_iPVPStage > 0 && this.m_agoIngameEffect[111] == null)
		{
			this.m_agoIngameEffect[111] = (Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_111_Blind"));
		}
		// Reading Count requires the list itself to be non-null. A list with at least one entry
		// loads all four mirror slots.
		if (this.m_lMirrorInfo.Count > 0)
		{
			if (this.m_agoIngameEffect[2] == null)
			{
				this.m_agoIngameEffect[2] = (Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_002_Mirror_Crack"));
			}
			if (this.m_agoIngameEffect[3] == null)
			{
				this.m_agoIngameEffect[3] = (Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_003_Mirror_Break"));
			}
			if (this.m_agoIngameEffect[19] == null)
			{
				this.m_agoIngameEffect[19] = (Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_019_Mirror_Hole"));
			}
			if (this.m_agoIngameEffect[94] == null)
			{
				this.m_agoIngameEffect[94] = (Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_094_Mirrorzone"));
			}
		}
		if (this.m_lMugInfo.Count > 0)
		{
			if (this.m_agoIngameEffect[71] == null)
			{
				this.m_agoIngameEffect[71] = (Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_071_Cup_Fill"));
			}
			if (this.m_agoIngameEffect[86] == null)
			{
				this.m_agoIngameEffect[86] = (Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_086_Cup_Active"));
			}
		}
		// This uses the same guard shape as the PVP check. Both conditions must hold, so a filled
		// slot is never loaded again.
		if (this.m_lArrowInfo.Count > 0 && this.m_agoIngameEffect[87] == null)
		{
			this.m_agoIngameEffect[87] = (Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_087_StealBreak_Start"));
		}
		// This is a flag, not a list count. When it is set, eight slots are loaded: 9, 56 to 61
		// and 112.
		if (this.m_bUsingMilk)
		{
			if (this.m_agoIngameEffect[9] == null)
			{
				this.m_agoIngameEffect[9] = (Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_009_Milk_Spread"));
			}
			if (this.m_agoIngameEffect[56] == null)
			{
				this.m_agoIngameEffect[56] = (Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_056_Milk_Swell_Pink"));
			}
			if (this.m_agoIngameEffect[57] == null)
			{
				this.m_agoIngameEffect[57] = (Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_057_Milk_Swell_Yellow"));
			}
			if (this.m_agoIngameEffect[58] == null)
			{
				this.m_agoIngameEffect[58] = (Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_058_Milk_Swell_Choko"));
			}
			if (this.m_agoIngameEffect[59] == null)
			{
				this.m_agoIngameEffect[59] = (Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_059_Milk_Swell_Mellon"));
			}
			if (this.m_agoIngameEffect[60] == null)
			{
				this.m_agoIngameEffect[60] = (Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_060_Milk_Swell_Blue"));
			}
			if (this.m_agoIngameEffect[61] == null)
			{
				this.m_agoIngameEffect[61] = (Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_061_Milk_Swell_White"));
			}
			if (this.m_agoIngameEffect[112] == null)
			{
				this.m_agoIngameEffect[112] = (Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_112_Milk_Mission"));
			}
		}
		if (this.m_lVolcaChocoInfo.Count > 0)
		{
			if (this.m_agoIngameEffect[72] == null)
			{
				this.m_agoIngameEffect[72] = (Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_072_Volcano_broken"));
			}
			if (this.m_agoIngameEffect[73] == null)
			{
				this.m_agoIngameEffect[73] = (Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_073_Volcano_red"));
			}
			if (this.m_agoIngameEffect[76] == null)
			{
				this.m_agoIngameEffect[76] = (Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_076_Volcano"));
			}
			if (this.m_agoIngameEffect[77] == null)
			{
				// Resources paths are matched as written, so the space before the digit in these
				// two names is part of the asset name.
				this.m_agoIngameEffect[77] = (Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_077_Volcano 1"));
			}
			if (this.m_agoIngameEffect[78] == null)
			{
				this.m_agoIngameEffect[78] = (Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_078_Volcano 2"));
			}
		}
	}

	/// <summary>
	/// Needs m_agoCharEffect to have at least 30 elements. Only an i6B_123 value of 6 matters here.
	/// That is the same value that makes the in-game loader fill slot 64, so a tile of that kind
	/// gets its prefab in both arrays only if both methods are called.
	/// </summary>
	private void BM_LoadCharEFMapData()
	{
		for (int i = 0; i < this.m_iMapSizeH; i++)
		{
			for (int j = 0; j < this.m_iMapSizeW; j++)
			{
				_sTileInfo tileInfo = this.m_asTile[i, j];
				// The outer positive check adds nothing beyond the equality test inside it. Other
				// i6B_123 values simply fall through without loading anything.
				if (tileInfo.i6B_123 > 0)
				{
					if (tileInfo.i6B_123 == 6)
					{
						if (this.m_agoCharEffect[29] == null)
						{
							this.m_agoCharEffect[29] = (Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_029_C010_1_Ribbon_HitTie"));
						}
					}
				}
			}
		}
	}
}
