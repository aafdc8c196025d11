/*
 * Builds sine, cosine and tangent lookup tables at a resolution of a tenth of a degree, plus a few
 * small geometry helpers for angles, distances and circle-to-tile overlap. BM_InitSinValue writes
 * the first quadrant of sine as literals and derives the rest of the sine table by symmetry. It
 * then builds cosine by shifting the finished sine table and tangent as the ratio of the two.
 * BM_GetSCTFunc serves lookups from those three arrays, so the tables have to be built before any
 * lookup. The other helpers compute directly with Mathf and never touch the tables, and
 * BM_RadiusOverlapCircleRect builds its result on BM_DistSquared.
 */
using UnityEngine;
using System.Runtime;
using P31.RestKit.MiniJSON;
using P31.RestKit;

public partial class BM_cGameController : MonoSingleton<BM_cGameController>
{

	// our precalculated values
	void BM_InitSinValue()
	{
		// Builds all three tables from scratch on each call and replaces any earlier arrays. Index
		// k stands for k tenths of a degree, so 3600 entries span one full turn: 0 is 0°, 900 is
		// 90°, 1800 is 180° and 2700 is 270°. Only 0° to 90° is written out literally. The rest of
		// the sine comes from it, cosine comes from sine, and tangent comes from both, so the
		// passes below have to stay in this order. i is the running write index for the literal
		// block.
		int i = 0;

		// Each array gets 3600 entries, one per tenth of a degree. BM_GetSCTFunc wraps its index
		// with the same 3600, so the array length and that modulus have to match.
		m_afSin = new float[3600];
		m_afCos = new float[3600];
		m_afTan = new float[3600];
		// The literal block writes indices 0 to 900 in order, one statement per tenth of a degree,
		// so i is 901 after the last one. For example, index 300 holds 0.5 (sin 30°), index 450
		// holds 0.7071068 (sin 45°) and index 600 holds 0.8660254 (sin 60°). Inserting or removing
		// a line here shifts every later angle and also moves where the mirror loop starts.
		m_afSin[i++] = 0.000000f;
		m_afSin[i++] = 0.0017453f;
		m_afSin[i++] = 0.0034907f;
		m_afSin[i++] = 0.005236f;
		m_afSin[i++] = 0.0069813f;
		m_afSin[i++] = 0.0087265f;
		m_afSin[i++] = 0.0104718f;
		m_afSin[i++] = 0.012217f;
		m_afSin[i++] = 0.0139622f;
		m_afSin[i++] = 0.0157073f;
		m_afSin[i++] = 0.0174524f;
		m_afSin[i++] = 0.0191974f;
		m_afSin[i++] = 0.0209424f;
		m_afSin[i++] = 0.0226873f;
		m_afSin[i++] = 0.0244322f;
		m_afSin[i++] = 0.0261769f;
		m_afSin[i++] = 0.0279216f;
		m_afSin[i++] = 0.0296662f;
		m_afSin[i++] = 0.0314108f;
		m_afSin[i++] = 0.0331552f;
		m_afSin[i++] = 0.0348995f;
		m_afSin[i++] = 0.0366437f;
		m_afSin[i++] = 0.0383878f;
		m_afSin[i++] = 0.0401318f;
		m_afSin[i++] = 0.0418757f;
		m_afSin[i++] = 0.0436194f;
		m_afSin[i++] = 0.045363f;
		m_afSin[i++] = 0.0471065f;
		m_afSin[i++] = 0.0488498f;
		m_afSin[i++] = 0.0505929f;
		m_afSin[i++] = 0.052336f;
		m_afSin[i++] = 0.0540788f;
		m_afSin[i++] = 0.0558215f;
		m_afSin[i++] = 0.057564f;
		m_afSin[i++] = 0.0593064f;
		m_afSin[i++] = 0.0610485f;
		m_afSin[i++] = 0.0627905f;
		m_afSin[i++] = 0.0645323f;
		m_afSin[i++] = 0.0662739f;
		m_afSin[i++] = 0.0680153f;
		m_afSin[i++] = 0.0697565f;
		m_afSin[i++] = 0.0714974f;
		m_afSin[i++] = 0.0732382f;
		m_afSin[i++] = 0.0749787f;
		m_afSin[i++] = 0.076719f;
		m_afSin[i++] = 0.0784591f;
		m_afSin[i++] = 0.0801989f;
		m_afSin[i++] = 0.0819385f;
		m_afSin[i++] = 0.0836778f;
		m_afSin[i++] = 0.0854169f;
		m_afSin[i++] = 0.0871557f;
		m_afSin[i++] = 0.0888943f;
		m_afSin[i++] = 0.0906326f;
		m_afSin[i++] = 0.0923706f;
		m_afSin[i++] = 0.0941083f;
		m_afSin[i++] = 0.0958458f;
		m_afSin[i++] = 0.0975829f;
		m_afSin[i++] = 0.0993197f;
		m_afSin[i++] = 0.1010563f;
		m_afSin[i++] = 0.1027925f;
		m_afSin[i++] = 0.1045285f;
		m_afSin[i++] = 0.1062641f;
		m_afSin[i++] = 0.1079994f;
		m_afSin[i++] = 0.1097343f;
		m_afSin[i++] = 0.1114689f;
		m_afSin[i++] = 0.1132032f;
		m_afSin[i++] = 0.1149372f;
		m_afSin[i++] = 0.1166707f;
		m_afSin[i++] = 0.118404f;
		m_afSin[i++] = 0.1201368f;
		m_afSin[i++] = 0.1218693f;
		m_afSin[i++] = 0.1236015f;
		m_afSin[i++] = 0.1253332f;
		m_afSin[i++] = 0.1270646f;
		m_afSin[i++] = 0.1287956f;
		m_afSin[i++] = 0.1305262f;
		m_afSin[i++] = 0.1322564f;
		m_afSin[i++] = 0.1339862f;
		m_afSin[i++] = 0.1357156f;
		m_afSin[i++] = 0.1374445f;
		m_afSin[i++] = 0.1391731f;
		m_afSin[i++] = 0.1409012f;
		m_afSin[i++] = 0.1426289f;
		m_afSin[i++] = 0.1443562f;
		m_afSin[i++] = 0.146083f;
		m_afSin[i++] = 0.1478094f;
		m_afSin[i++] = 0.1495353f;
		m_afSin[i++] = 0.1512608f;
		m_afSin[i++] = 0.1529858f;
		m_afSin[i++] = 0.1547104f;
		m_afSin[i++] = 0.1564345f;
		m_afSin[i++] = 0.1581581f;
		m_afSin[i++] = 0.1598812f;
		m_afSin[i++] = 0.1616038f;
		m_afSin[i++] = 0.163326f;
		m_afSin[i++] = 0.1650476f;
		m_afSin[i++] = 0.1667687f;
		m_afSin[i++] = 0.1684894f;
		m_afSin[i++] = 0.1702095f;
		m_afSin[i++] = 0.1719291f;
		m_afSin[i++] = 0.1736482f;
		m_afSin[i++] = 0.1753667f;
		m_afSin[i++] = 0.1770847f;
		m_afSin[i++] = 0.1788022f;
		m_afSin[i++] = 0.1805191f;
		m_afSin[i++] = 0.1822355f;
		m_afSin[i++] = 0.1839514f;
		m_afSin[i++] = 0.1856666f;
		m_afSin[i++] = 0.1873813f;
		m_afSin[i++] = 0.1890954f;
		m_afSin[i++] = 0.190809f;
		m_afSin[i++] = 0.192522f;
		m_afSin[i++] = 0.1942344f;
		m_afSin[i++] = 0.1959461f;
		m_afSin[i++] = 0.1976573f;
		m_afSin[i++] = 0.1993679f;
		m_afSin[i++] = 0.2010779f;
		m_afSin[i++] = 0.2027873f;
		m_afSin[i++] = 0.2044961f;
		m_afSin[i++] = 0.2062042f;
		m_afSin[i++] = 0.2079117f;
		m_afSin[i++] = 0.2096186f;
		m_afSin[i++] = 0.2113248f;
		m_afSin[i++] = 0.2130304f;
		m_afSin[i++] = 0.2147353f;
		m_afSin[i++] = 0.2164396f;
		m_afSin[i++] = 0.2181432f;
		m_afSin[i++] = 0.2198462f;
		m_afSin[i++] = 0.2215485f;
		m_afSin[i++] = 0.2232501f;
		m_afSin[i++] = 0.2249511f;
		m_afSin[i++] = 0.2266513f;
		m_afSin[i++] = 0.2283509f;
		m_afSin[i++] = 0.2300497f;
		m_afSin[i++] = 0.2317479f;
		m_afSin[i++] = 0.2334454f;
		m_afSin[i++] = 0.2351421f;
		m_afSin[i++] = 0.2368381f;
		m_afSin[i++] = 0.2385335f;
		m_afSin[i++] = 0.240228f;
		m_afSin[i++] = 0.2419219f;
		m_afSin[i++] = 0.243615f;
		m_afSin[i++] = 0.2453074f;
		m_afSin[i++] = 0.246999f;
		m_afSin[i++] = 0.2486899f;
		m_afSin[i++] = 0.25038f;
		m_afSin[i++] = 0.2520694f;
		m_afSin[i++] = 0.2537579f;
		m_afSin[i++] = 0.2554458f;
		m_afSin[i++] = 0.2571328f;
		m_afSin[i++] = 0.258819f;
		m_afSin[i++] = 0.2605045f;
		m_afSin[i++] = 0.2621892f;
		m_afSin[i++] = 0.263873f;
		m_afSin[i++] = 0.2655561f;
		m_afSin[i++] = 0.2672384f;
		m_afSin[i++] = 0.2689198f;
		m_afSin[i++] = 0.2706004f;
		m_afSin[i++] = 0.2722802f;
		m_afSin[i++] = 0.2739592f;
		m_afSin[i++] = 0.2756374f;
		m_afSin[i++] = 0.2773147f;
		m_afSin[i++] = 0.2789911f;
		m_afSin[i++] = 0.2806667f;
		m_afSin[i++] = 0.2823415f;
		m_afSin[i++] = 0.2840153f;
		m_afSin[i++] = 0.2856884f;
		m_afSin[i++] = 0.2873605f;
		m_afSin[i++] = 0.2890318f;
		m_afSin[i++] = 0.2907022f;
		m_afSin[i++] = 0.2923717f;
		m_afSin[i++] = 0.2940403f;
		m_afSin[i++] = 0.2957081f;
		m_afSin[i++] = 0.2973749f;
		m_afSin[i++] = 0.2990408f;
		m_afSin[i++] = 0.3007058f;
		m_afSin[i++] = 0.3023699f;
		m_afSin[i++] = 0.3040331f;
		m_afSin[i++] = 0.3056953f;
		m_afSin[i++] = 0.3073566f;
		m_afSin[i++] = 0.309017f;
		m_afSin[i++] = 0.3106764f;
		m_afSin[i++] = 0.3123349f;
		m_afSin[i++] = 0.3139925f;
		m_afSin[i++] = 0.315649f;
		m_afSin[i++] = 0.3173047f;
		m_afSin[i++] = 0.3189593f;
		m_afSin[i++] = 0.320613f;
		m_afSin[i++] = 0.3222657f;
		m_afSin[i++] = 0.3239174f;
		m_afSin[i++] = 0.3255682f;
		m_afSin[i++] = 0.3272179f;
		m_afSin[i++] = 0.3288666f;
		m_afSin[i++] = 0.3305144f;
		m_afSin[i++] = 0.3321611f;
		m_afSin[i++] = 0.3338069f;
		m_afSin[i++] = 0.3354516f;
		m_afSin[i++] = 0.3370953f;
		m_afSin[i++] = 0.3387379f;
		m_afSin[i++] = 0.3403796f;
		m_afSin[i++] = 0.3420201f;
		m_afSin[i++] = 0.3436597f;
		m_afSin[i++] = 0.3452982f;
		m_afSin[i++] = 0.3469357f;
		m_afSin[i++] = 0.348572f;
		m_afSin[i++] = 0.3502074f;
		m_afSin[i++] = 0.3518416f;
		m_afSin[i++] = 0.3534748f;
		m_afSin[i++] = 0.355107f;
		m_afSin[i++] = 0.356738f;
		m_afSin[i++] = 0.3583679f;
		m_afSin[i++] = 0.3599968f;
		m_afSin[i++] = 0.3616246f;
		m_afSin[i++] = 0.3632512f;
		m_afSin[i++] = 0.3648768f;
		m_afSin[i++] = 0.3665012f;
		m_afSin[i++] = 0.3681246f;
		m_afSin[i++] = 0.3697468f;
		m_afSin[i++] = 0.3713678f;
		m_afSin[i++] = 0.3729878f;
		m_afSin[i++] = 0.3746066f;
		m_afSin[i++] = 0.3762243f;
		m_afSin[i++] = 0.3778408f;
		m_afSin[i++] = 0.3794562f;
		m_afSin[i++] = 0.3810704f;
		m_afSin[i++] = 0.3826834f;
		m_afSin[i++] = 0.3842953f;
		m_afSin[i++] = 0.385906f;
		m_afSin[i++] = 0.3875156f;
		m_afSin[i++] = 0.389124f;
		m_afSin[i++] = 0.3907311f;
		m_afSin[i++] = 0.3923371f;
		m_afSin[i++] = 0.3939419f;
		m_afSin[i++] = 0.3955455f;
		m_afSin[i++] = 0.3971479f;
		m_afSin[i++] = 0.3987491f;
		m_afSin[i++] = 0.400349f;
		m_afSin[i++] = 0.4019478f;
		m_afSin[i++] = 0.4035453f;
		m_afSin[i++] = 0.4051416f;
		m_afSin[i++] = 0.4067366f;
		m_afSin[i++] = 0.4083305f;
		m_afSin[i++] = 0.409923f;
		m_afSin[i++] = 0.4115144f;
		m_afSin[i++] = 0.4131044f;
		m_afSin[i++] = 0.4146932f;
		m_afSin[i++] = 0.4162808f;
		m_afSin[i++] = 0.4178671f;
		m_afSin[i++] = 0.4194521f;
		m_afSin[i++] = 0.4210358f;
		m_afSin[i++] = 0.4226183f;
		m_afSin[i++] = 0.4241994f;
		m_afSin[i++] = 0.4257793f;
		m_afSin[i++] = 0.4273579f;
		m_afSin[i++] = 0.4289351f;
		m_afSin[i++] = 0.4305111f;
		m_afSin[i++] = 0.4320857f;
		m_afSin[i++] = 0.4336591f;
		m_afSin[i++] = 0.4352311f;
		m_afSin[i++] = 0.4368018f;
		m_afSin[i++] = 0.4383711f;
		m_afSin[i++] = 0.4399392f;
		m_afSin[i++] = 0.4415059f;
		m_afSin[i++] = 0.4430712f;
		m_afSin[i++] = 0.4446352f;
		m_afSin[i++] = 0.4461978f;
		m_afSin[i++] = 0.4477591f;
		m_afSin[i++] = 0.449319f;
		m_afSin[i++] = 0.4508775f;
		m_afSin[i++] = 0.4524347f;
		m_afSin[i++] = 0.4539905f;
		m_afSin[i++] = 0.4555449f;
		m_afSin[i++] = 0.4570979f;
		m_afSin[i++] = 0.4586496f;
		m_afSin[i++] = 0.4601998f;
		m_afSin[i++] = 0.4617486f;
		m_afSin[i++] = 0.463296f;
		m_afSin[i++] = 0.464842f;
		m_afSin[i++] = 0.4663866f;
		m_afSin[i++] = 0.4679298f;
		m_afSin[i++] = 0.4694716f;
		m_afSin[i++] = 0.4710119f;
		m_afSin[i++] = 0.4725508f;
		m_afSin[i++] = 0.4740882f;
		m_afSin[i++] = 0.4756242f;
		m_afSin[i++] = 0.4771588f;
		m_afSin[i++] = 0.4786919f;
		m_afSin[i++] = 0.4802235f;
		m_afSin[i++] = 0.4817537f;
		m_afSin[i++] = 0.4832824f;
		m_afSin[i++] = 0.4848096f;
		m_afSin[i++] = 0.4863354f;
		m_afSin[i++] = 0.4878597f;
		m_afSin[i++] = 0.4893825f;
		m_afSin[i++] = 0.4909038f;
		m_afSin[i++] = 0.4924236f;
		m_afSin[i++] = 0.4939419f;
		m_afSin[i++] = 0.4954587f;
		m_afSin[i++] = 0.496974f;
		m_afSin[i++] = 0.4984877f;
		m_afSin[i++] = 0.5f;
		m_afSin[i++] = 0.5015107f;
		m_afSin[i++] = 0.5030199f;
		m_afSin[i++] = 0.5045276f;
		m_afSin[i++] = 0.5060338f;
		m_afSin[i++] = 0.5075384f;
		m_afSin[i++] = 0.5090414f;
		m_afSin[i++] = 0.5105429f;
		m_afSin[i++] = 0.5120429f;
		m_afSin[i++] = 0.5135413f;
		m_afSin[i++] = 0.5150381f;
		m_afSin[i++] = 0.5165333f;
		m_afSin[i++] = 0.518027f;
		m_afSin[i++] = 0.5195191f;
		m_afSin[i++] = 0.5210096f;
		m_afSin[i++] = 0.5224986f;
		m_afSin[i++] = 0.5239859f;
		m_afSin[i++] = 0.5254717f;
		m_afSin[i++] = 0.5269558f;
		m_afSin[i++] = 0.5284383f;
		m_afSin[i++] = 0.5299193f;
		m_afSin[i++] = 0.5313986f;
		m_afSin[i++] = 0.5328763f;
		m_afSin[i++] = 0.5343523f;
		m_afSin[i++] = 0.5358268f;
		m_afSin[i++] = 0.5372996f;
		m_afSin[i++] = 0.5387708f;
		m_afSin[i++] = 0.5402403f;
		m_afSin[i++] = 0.5417082f;
		m_afSin[i++] = 0.5431744f;
		m_afSin[i++] = 0.544639f;
		m_afSin[i++] = 0.546102f;
		m_afSin[i++] = 0.5475632f;
		m_afSin[i++] = 0.5490228f;
		m_afSin[i++] = 0.5504807f;
		m_afSin[i++] = 0.551937f;
		m_afSin[i++] = 0.5533915f;
		m_afSin[i++] = 0.5548444f;
		m_afSin[i++] = 0.5562956f;
		m_afSin[i++] = 0.5577451f;
		m_afSin[i++] = 0.5591929f;
		m_afSin[i++] = 0.560639f;
		m_afSin[i++] = 0.5620834f;
		m_afSin[i++] = 0.563526f;
		m_afSin[i++] = 0.564967f;
		m_afSin[i++] = 0.5664062f;
		m_afSin[i++] = 0.5678437f;
		m_afSin[i++] = 0.5692795f;
		m_afSin[i++] = 0.5707136f;
		m_afSin[i++] = 0.5721459f;
		m_afSin[i++] = 0.5735764f;
		m_afSin[i++] = 0.5750053f;
		m_afSin[i++] = 0.5764323f;
		m_afSin[i++] = 0.5778576f;
		m_afSin[i++] = 0.5792812f;
		m_afSin[i++] = 0.580703f;
		m_afSin[i++] = 0.582123f;
		m_afSin[i++] = 0.5835412f;
		m_afSin[i++] = 0.5849577f;
		m_afSin[i++] = 0.5863724f;
		m_afSin[i++] = 0.5877853f;
		m_afSin[i++] = 0.5891964f;
		m_afSin[i++] = 0.5906057f;
		m_afSin[i++] = 0.5920132f;
		m_afSin[i++] = 0.5934189f;
		m_afSin[i++] = 0.5948228f;
		m_afSin[i++] = 0.5962249f;
		m_afSin[i++] = 0.5976251f;
		m_afSin[i++] = 0.5990236f;
		m_afSin[i++] = 0.6004202f;
		m_afSin[i++] = 0.601815f;
		m_afSin[i++] = 0.603208f;
		m_afSin[i++] = 0.6045991f;
		m_afSin[i++] = 0.6059884f;
		m_afSin[i++] = 0.6073758f;
		m_afSin[i++] = 0.6087614f;
		m_afSin[i++] = 0.6101452f;
		m_afSin[i++] = 0.611527f;
		m_afSin[i++] = 0.6129071f;
		m_afSin[i++] = 0.6142852f;
		m_afSin[i++] = 0.6156615f;
		m_afSin[i++] = 0.6170359f;
		m_afSin[i++] = 0.6184084f;
		m_afSin[i++] = 0.619779f;
		m_afSin[i++] = 0.6211478f;
		m_afSin[i++] = 0.6225146f;
		m_afSin[i++] = 0.6238796f;
		m_afSin[i++] = 0.6252427f;
		m_afSin[i++] = 0.6266038f;
		m_afSin[i++] = 0.6279631f;
		m_afSin[i++] = 0.6293204f;
		m_afSin[i++] = 0.6306758f;
		m_afSin[i++] = 0.6320293f;
		m_afSin[i++] = 0.6333809f;
		m_afSin[i++] = 0.6347305f;
		m_afSin[i++] = 0.6360782f;
		m_afSin[i++] = 0.637424f;
		m_afSin[i++] = 0.6387678f;
		m_afSin[i++] = 0.6401097f;
		m_afSin[i++] = 0.6414496f;
		m_afSin[i++] = 0.6427876f;
		m_afSin[i++] = 0.6441236f;
		m_afSin[i++] = 0.6454577f;
		m_afSin[i++] = 0.6467898f;
		m_afSin[i++] = 0.6481199f;
		m_afSin[i++] = 0.649448f;
		m_afSin[i++] = 0.6507742f;
		m_afSin[i++] = 0.6520984f;
		m_afSin[i++] = 0.6534206f;
		m_afSin[i++] = 0.6547408f;
		m_afSin[i++] = 0.656059f;
		m_afSin[i++] = 0.6573752f;
		m_afSin[i++] = 0.6586895f;
		m_afSin[i++] = 0.6600017f;
		m_afSin[i++] = 0.6613119f;
		m_afSin[i++] = 0.66262f;
		m_afSin[i++] = 0.6639262f;
		m_afSin[i++] = 0.6652304f;
		m_afSin[i++] = 0.6665325f;
		m_afSin[i++] = 0.6678326f;
		m_afSin[i++] = 0.6691306f;
		m_afSin[i++] = 0.6704266f;
		m_afSin[i++] = 0.6717206f;
		m_afSin[i++] = 0.6730125f;
		m_afSin[i++] = 0.6743024f;
		m_afSin[i++] = 0.6755902f;
		m_afSin[i++] = 0.676876f;
		m_afSin[i++] = 0.6781597f;
		m_afSin[i++] = 0.6794413f;
		m_afSin[i++] = 0.6807209f;
		m_afSin[i++] = 0.6819984f;
		m_afSin[i++] = 0.6832738f;
		m_afSin[i++] = 0.6845471f;
		m_afSin[i++] = 0.6858184f;
		m_afSin[i++] = 0.6870875f;
		m_afSin[i++] = 0.6883546f;
		m_afSin[i++] = 0.6896195f;
		m_afSin[i++] = 0.6908824f;
		m_afSin[i++] = 0.6921432f;
		m_afSin[i++] = 0.6934018f;
		m_afSin[i++] = 0.6946584f;
		m_afSin[i++] = 0.6959128f;
		m_afSin[i++] = 0.6971651f;
		m_afSin[i++] = 0.6984153f;
		m_afSin[i++] = 0.6996633f;
		m_afSin[i++] = 0.7009093f;
		m_afSin[i++] = 0.7021531f;
		m_afSin[i++] = 0.7033947f;
		m_afSin[i++] = 0.7046342f;
		m_afSin[i++] = 0.7058716f;
		m_afSin[i++] = 0.7071068f;
		m_afSin[i++] = 0.7083398f;
		m_afSin[i++] = 0.7095707f;
		m_afSin[i++] = 0.7107995f;
		m_afSin[i++] = 0.712026f;
		m_afSin[i++] = 0.7132504f;
		m_afSin[i++] = 0.7144727f;
		m_afSin[i++] = 0.7156927f;
		m_afSin[i++] = 0.7169106f;
		m_afSin[i++] = 0.7181263f;
		m_afSin[i++] = 0.7193398f;
		m_afSin[i++] = 0.7205511f;
		m_afSin[i++] = 0.7217602f;
		m_afSin[i++] = 0.7229671f;
		m_afSin[i++] = 0.7241719f;
		m_afSin[i++] = 0.7253744f;
		m_afSin[i++] = 0.7265747f;
		m_afSin[i++] = 0.7277728f;
		m_afSin[i++] = 0.7289686f;
		m_afSin[i++] = 0.7301623f;
		m_afSin[i++] = 0.7313537f;
		m_afSin[i++] = 0.7325429f;
		m_afSin[i++] = 0.7337299f;
		m_afSin[i++] = 0.7349146f;
		m_afSin[i++] = 0.7360971f;
		m_afSin[i++] = 0.7372773f;
		m_afSin[i++] = 0.7384553f;
		m_afSin[i++] = 0.7396311f;
		m_afSin[i++] = 0.7408046f;
		m_afSin[i++] = 0.7419758f;
		m_afSin[i++] = 0.7431448f;
		m_afSin[i++] = 0.7443115f;
		m_afSin[i++] = 0.745476f;
		m_afSin[i++] = 0.7466382f;
		m_afSin[i++] = 0.7477981f;
		m_afSin[i++] = 0.7489557f;
		m_afSin[i++] = 0.7501111f;
		m_afSin[i++] = 0.7512641f;
		m_afSin[i++] = 0.7524149f;
		m_afSin[i++] = 0.7535634f;
		m_afSin[i++] = 0.7547096f;
		m_afSin[i++] = 0.7558535f;
		m_afSin[i++] = 0.7569951f;
		m_afSin[i++] = 0.7581343f;
		m_afSin[i++] = 0.7592713f;
		m_afSin[i++] = 0.760406f;
		m_afSin[i++] = 0.7615383f;
		m_afSin[i++] = 0.7626683f;
		m_afSin[i++] = 0.763796f;
		m_afSin[i++] = 0.7649214f;
		m_afSin[i++] = 0.7660444f;
		m_afSin[i++] = 0.7671652f;
		m_afSin[i++] = 0.7682835f;
		m_afSin[i++] = 0.7693996f;
		m_afSin[i++] = 0.7705132f;
		m_afSin[i++] = 0.7716246f;
		m_afSin[i++] = 0.7727336f;
		m_afSin[i++] = 0.7738402f;
		m_afSin[i++] = 0.7749445f;
		m_afSin[i++] = 0.7760464f;
		m_afSin[i++] = 0.777146f;
		m_afSin[i++] = 0.7782431f;
		m_afSin[i++] = 0.779338f;
		m_afSin[i++] = 0.7804304f;
		m_afSin[i++] = 0.7815205f;
		m_afSin[i++] = 0.7826082f;
		m_afSin[i++] = 0.7836935f;
		m_afSin[i++] = 0.7847764f;
		m_afSin[i++] = 0.7858569f;
		m_afSin[i++] = 0.786935f;
		m_afSin[i++] = 0.7880108f;
		m_afSin[i++] = 0.7890841f;
		m_afSin[i++] = 0.790155f;
		m_afSin[i++] = 0.7912235f;
		m_afSin[i++] = 0.7922896f;
		m_afSin[i++] = 0.7933533f;
		m_afSin[i++] = 0.7944146f;
		m_afSin[i++] = 0.7954735f;
		m_afSin[i++] = 0.7965299f;
		m_afSin[i++] = 0.7975839f;
		m_afSin[i++] = 0.7986355f;
		m_afSin[i++] = 0.7996847f;
		m_afSin[i++] = 0.8007314f;
		m_afSin[i++] = 0.8017756f;
		m_afSin[i++] = 0.8028175f;
		m_afSin[i++] = 0.8038569f;
		m_afSin[i++] = 0.8048938f;
		m_afSin[i++] = 0.8059283f;
		m_afSin[i++] = 0.8069603f;
		m_afSin[i++] = 0.8079899f;
		m_afSin[i++] = 0.809017f;
		m_afSin[i++] = 0.8100416f;
		m_afSin[i++] = 0.8110638f;
		m_afSin[i++] = 0.8120835f;
		m_afSin[i++] = 0.8131008f;
		m_afSin[i++] = 0.8141155f;
		m_afSin[i++] = 0.8151278f;
		m_afSin[i++] = 0.8161376f;
		m_afSin[i++] = 0.8171449f;
		m_afSin[i++] = 0.8181497f;
		m_afSin[i++] = 0.819152f;
		m_afSin[i++] = 0.8201519f;
		m_afSin[i++] = 0.8211492f;
		m_afSin[i++] = 0.822144f;
		m_afSin[i++] = 0.8231364f;
		m_afSin[i++] = 0.8241262f;
		m_afSin[i++] = 0.8251135f;
		m_afSin[i++] = 0.8260983f;
		m_afSin[i++] = 0.8270806f;
		m_afSin[i++] = 0.8280603f;
		m_afSin[i++] = 0.8290376f;
		m_afSin[i++] = 0.8300123f;
		m_afSin[i++] = 0.8309845f;
		m_afSin[i++] = 0.8319541f;
		m_afSin[i++] = 0.8329212f;
		m_afSin[i++] = 0.8338858f;
		m_afSin[i++] = 0.8348479f;
		m_afSin[i++] = 0.8358074f;
		m_afSin[i++] = 0.8367643f;
		m_afSin[i++] = 0.8377187f;
		m_afSin[i++] = 0.8386706f;
		m_afSin[i++] = 0.8396199f;
		m_afSin[i++] = 0.8405666f;
		m_afSin[i++] = 0.8415108f;
		m_afSin[i++] = 0.8424524f;
		m_afSin[i++] = 0.8433914f;
		m_afSin[i++] = 0.8443279f;
		m_afSin[i++] = 0.8452618f;
		m_afSin[i++] = 0.8461932f;
		m_afSin[i++] = 0.8471219f;
		m_afSin[i++] = 0.8480481f;
		m_afSin[i++] = 0.8489717f;
		m_afSin[i++] = 0.8498927f;
		m_afSin[i++] = 0.8508111f;
		m_afSin[i++] = 0.8517269f;
		m_afSin[i++] = 0.8526402f;
		m_afSin[i++] = 0.8535508f;
		m_afSin[i++] = 0.8544588f;
		m_afSin[i++] = 0.8553643f;
		m_afSin[i++] = 0.8562671f;
		m_afSin[i++] = 0.8571673f;
		m_afSin[i++] = 0.8580649f;
		m_afSin[i++] = 0.8589599f;
		m_afSin[i++] = 0.8598523f;
		m_afSin[i++] = 0.860742f;
		m_afSin[i++] = 0.8616292f;
		m_afSin[i++] = 0.8625137f;
		m_afSin[i++] = 0.8633956f;
		m_afSin[i++] = 0.8642748f;
		m_afSin[i++] = 0.8651514f;
		m_afSin[i++] = 0.8660254f;
		m_afSin[i++] = 0.8668967f;
		m_afSin[i++] = 0.8677655f;
		m_afSin[i++] = 0.8686315f;
		m_afSin[i++] = 0.8694949f;
		m_afSin[i++] = 0.8703557f;
		m_afSin[i++] = 0.8712138f;
		m_afSin[i++] = 0.8720693f;
		m_afSin[i++] = 0.8729221f;
		m_afSin[i++] = 0.8737722f;
		m_afSin[i++] = 0.8746197f;
		m_afSin[i++] = 0.8754645f;
		m_afSin[i++] = 0.8763067f;
		m_afSin[i++] = 0.8771462f;
		m_afSin[i++] = 0.877983f;
		m_afSin[i++] = 0.8788171f;
		m_afSin[i++] = 0.8796486f;
		m_afSin[i++] = 0.8804774f;
		m_afSin[i++] = 0.8813035f;
		m_afSin[i++] = 0.8821269f;
		m_afSin[i++] = 0.8829476f;
		m_afSin[i++] = 0.8837656f;
		m_afSin[i++] = 0.884581f;
		m_afSin[i++] = 0.8853936f;
		m_afSin[i++] = 0.8862036f;
		m_afSin[i++] = 0.8870108f;
		m_afSin[i++] = 0.8878154f;
		m_afSin[i++] = 0.8886172f;
		m_afSin[i++] = 0.8894164f;
		m_afSin[i++] = 0.8902128f;
		m_afSin[i++] = 0.8910065f;
		m_afSin[i++] = 0.8917975f;
		m_afSin[i++] = 0.8925858f;
		m_afSin[i++] = 0.8933714f;
		m_afSin[i++] = 0.8941542f;
		m_afSin[i++] = 0.8949344f;
		m_afSin[i++] = 0.8957118f;
		m_afSin[i++] = 0.8964864f;
		m_afSin[i++] = 0.8972584f;
		m_afSin[i++] = 0.8980276f;
		m_afSin[i++] = 0.898794f;
		m_afSin[i++] = 0.8995578f;
		m_afSin[i++] = 0.9003188f;
		m_afSin[i++] = 0.901077f;
		m_afSin[i++] = 0.9018325f;
		m_afSin[i++] = 0.9025853f;
		m_afSin[i++] = 0.9033353f;
		m_afSin[i++] = 0.9040825f;
		m_afSin[i++] = 0.9048271f;
		m_afSin[i++] = 0.9055688f;
		m_afSin[i++] = 0.9063078f;
		m_afSin[i++] = 0.907044f;
		m_afSin[i++] = 0.9077775f;
		m_afSin[i++] = 0.9085082f;
		m_afSin[i++] = 0.9092361f;
		m_afSin[i++] = 0.9099613f;
		m_afSin[i++] = 0.9106837f;
		m_afSin[i++] = 0.9114033f;
		m_afSin[i++] = 0.9121201f;
		m_afSin[i++] = 0.9128342f;
		m_afSin[i++] = 0.9135455f;
		m_afSin[i++] = 0.914254f;
		m_afSin[i++] = 0.9149597f;
		m_afSin[i++] = 0.9156626f;
		m_afSin[i++] = 0.9163627f;
		m_afSin[i++] = 0.9170601f;
		m_afSin[i++] = 0.9177546f;
		m_afSin[i++] = 0.9184464f;
		m_afSin[i++] = 0.9191353f;
		m_afSin[i++] = 0.9198215f;
		m_afSin[i++] = 0.9205049f;
		m_afSin[i++] = 0.9211854f;
		m_afSin[i++] = 0.9218632f;
		m_afSin[i++] = 0.9225381f;
		m_afSin[i++] = 0.9232102f;
		m_afSin[i++] = 0.9238795f;
		m_afSin[i++] = 0.924546f;
		m_afSin[i++] = 0.9252097f;
		m_afSin[i++] = 0.9258706f;
		m_afSin[i++] = 0.9265286f;
		m_afSin[i++] = 0.9271839f;
		m_afSin[i++] = 0.9278363f;
		m_afSin[i++] = 0.9284858f;
		m_afSin[i++] = 0.9291326f;
		m_afSin[i++] = 0.9297765f;
		m_afSin[i++] = 0.9304176f;
		m_afSin[i++] = 0.9310558f;
		m_afSin[i++] = 0.9316912f;
		m_afSin[i++] = 0.9323238f;
		m_afSin[i++] = 0.9329535f;
		m_afSin[i++] = 0.9335804f;
		m_afSin[i++] = 0.9342045f;
		m_afSin[i++] = 0.9348257f;
		m_afSin[i++] = 0.935444f;
		m_afSin[i++] = 0.9360595f;
		m_afSin[i++] = 0.9366722f;
		m_afSin[i++] = 0.937282f;
		m_afSin[i++] = 0.9378889f;
		m_afSin[i++] = 0.938493f;
		m_afSin[i++] = 0.9390943f;
		m_afSin[i++] = 0.9396926f;
		m_afSin[i++] = 0.9402881f;
		m_afSin[i++] = 0.9408808f;
		m_afSin[i++] = 0.9414705f;
		m_afSin[i++] = 0.9420575f;
		m_afSin[i++] = 0.9426415f;
		m_afSin[i++] = 0.9432227f;
		m_afSin[i++] = 0.943801f;
		m_afSin[i++] = 0.9443764f;
		m_afSin[i++] = 0.9449489f;
		m_afSin[i++] = 0.9455186f;
		m_afSin[i++] = 0.9460854f;
		m_afSin[i++] = 0.9466493f;
		m_afSin[i++] = 0.9472103f;
		m_afSin[i++] = 0.9477684f;
		m_afSin[i++] = 0.9483237f;
		m_afSin[i++] = 0.948876f;
		m_afSin[i++] = 0.9494255f;
		m_afSin[i++] = 0.9499721f;
		m_afSin[i++] = 0.9505157f;
		m_afSin[i++] = 0.9510565f;
		m_afSin[i++] = 0.9515944f;
		m_afSin[i++] = 0.9521294f;
		m_afSin[i++] = 0.9526615f;
		m_afSin[i++] = 0.9531907f;
		m_afSin[i++] = 0.953717f;
		m_afSin[i++] = 0.9542403f;
		m_afSin[i++] = 0.9547608f;
		m_afSin[i++] = 0.9552784f;
		m_afSin[i++] = 0.955793f;
		m_afSin[i++] = 0.9563048f;
		m_afSin[i++] = 0.9568136f;
		m_afSin[i++] = 0.9573195f;
		m_afSin[i++] = 0.9578225f;
		m_afSin[i++] = 0.9583226f;
		m_afSin[i++] = 0.9588197f;
		m_afSin[i++] = 0.959314f;
		m_afSin[i++] = 0.9598053f;
		m_afSin[i++] = 0.9602937f;
		m_afSin[i++] = 0.9607792f;
		m_afSin[i++] = 0.9612617f;
		m_afSin[i++] = 0.9617413f;
		m_afSin[i++] = 0.962218f;
		m_afSin[i++] = 0.9626917f;
		m_afSin[i++] = 0.9631626f;
		m_afSin[i++] = 0.9636305f;
		m_afSin[i++] = 0.9640954f;
		m_afSin[i++] = 0.9645574f;
		m_afSin[i++] = 0.9650165f;
		m_afSin[i++] = 0.9654726f;
		m_afSin[i++] = 0.9659258f;
		m_afSin[i++] = 0.9663761f;
		m_afSin[i++] = 0.9668234f;
		m_afSin[i++] = 0.9672678f;
		m_afSin[i++] = 0.9677092f;
		m_afSin[i++] = 0.9681476f;
		m_afSin[i++] = 0.9685832f;
		m_afSin[i++] = 0.9690157f;
		m_afSin[i++] = 0.9694453f;
		m_afSin[i++] = 0.969872f;
		m_afSin[i++] = 0.9702957f;
		m_afSin[i++] = 0.9707165f;
		m_afSin[i++] = 0.9711343f;
		m_afSin[i++] = 0.9715491f;
		m_afSin[i++] = 0.971961f;
		m_afSin[i++] = 0.9723699f;
		m_afSin[i++] = 0.9727759f;
		m_afSin[i++] = 0.9731789f;
		m_afSin[i++] = 0.9735789f;
		m_afSin[i++] = 0.973976f;
		m_afSin[i++] = 0.9743701f;
		m_afSin[i++] = 0.9747612f;
		m_afSin[i++] = 0.9751494f;
		m_afSin[i++] = 0.9755345f;
		m_afSin[i++] = 0.9759168f;
		m_afSin[i++] = 0.976296f;
		m_afSin[i++] = 0.9766723f;
		m_afSin[i++] = 0.9770456f;
		m_afSin[i++] = 0.9774159f;
		m_afSin[i++] = 0.9777832f;
		m_afSin[i++] = 0.9781476f;
		m_afSin[i++] = 0.978509f;
		m_afSin[i++] = 0.9788674f;
		m_afSin[i++] = 0.9792228f;
		m_afSin[i++] = 0.9795752f;
		m_afSin[i++] = 0.9799247f;
		m_afSin[i++] = 0.9802712f;
		m_afSin[i++] = 0.9806147f;
		m_afSin[i++] = 0.9809552f;
		m_afSin[i++] = 0.9812927f;
		m_afSin[i++] = 0.9816272f;
		m_afSin[i++] = 0.9819587f;
		m_afSin[i++] = 0.9822873f;
		m_afSin[i++] = 0.9826128f;
		m_afSin[i++] = 0.9829353f;
		m_afSin[i++] = 0.9832549f;
		m_afSin[i++] = 0.9835715f;
		m_afSin[i++] = 0.983885f;
		m_afSin[i++] = 0.9841956f;
		m_afSin[i++] = 0.9845032f;
		m_afSin[i++] = 0.9848078f;
		m_afSin[i++] = 0.9851093f;
		m_afSin[i++] = 0.9854079f;
		m_afSin[i++] = 0.9857035f;
		m_afSin[i++] = 0.985996f;
		m_afSin[i++] = 0.9862856f;
		m_afSin[i++] = 0.9865722f;
		m_afSin[i++] = 0.9868557f;
		m_afSin[i++] = 0.9871363f;
		m_afSin[i++] = 0.9874138f;
		m_afSin[i++] = 0.9876883f;
		m_afSin[i++] = 0.9879599f;
		m_afSin[i++] = 0.9882284f;
		m_afSin[i++] = 0.9884939f;
		m_afSin[i++] = 0.9887564f;
		m_afSin[i++] = 0.9890159f;
		m_afSin[i++] = 0.9892723f;
		m_afSin[i++] = 0.9895258f;
		m_afSin[i++] = 0.9897762f;
		m_afSin[i++] = 0.9900237f;
		m_afSin[i++] = 0.9902681f;
		m_afSin[i++] = 0.9905095f;
		m_afSin[i++] = 0.9907478f;
		m_afSin[i++] = 0.9909832f;
		m_afSin[i++] = 0.9912155f;
		m_afSin[i++] = 0.9914449f;
		m_afSin[i++] = 0.9916712f;
		m_afSin[i++] = 0.9918944f;
		m_afSin[i++] = 0.9921147f;
		m_afSin[i++] = 0.9923319f;
		m_afSin[i++] = 0.9925462f;
		m_afSin[i++] = 0.9927573f;
		m_afSin[i++] = 0.9929655f;
		m_afSin[i++] = 0.9931706f;
		m_afSin[i++] = 0.9933728f;
		m_afSin[i++] = 0.9935719f;
		m_afSin[i++] = 0.9937679f;
		m_afSin[i++] = 0.993961f;
		m_afSin[i++] = 0.994151f;
		m_afSin[i++] = 0.9943379f;
		m_afSin[i++] = 0.9945219f;
		m_afSin[i++] = 0.9947028f;
		m_afSin[i++] = 0.9948807f;
		m_afSin[i++] = 0.9950556f;
		m_afSin[i++] = 0.9952274f;
		m_afSin[i++] = 0.9953962f;
		m_afSin[i++] = 0.995562f;
		m_afSin[i++] = 0.9957247f;
		m_afSin[i++] = 0.9958844f;
		m_afSin[i++] = 0.9960411f;
		m_afSin[i++] = 0.9961947f;
		m_afSin[i++] = 0.9963453f;
		m_afSin[i++] = 0.9964929f;
		m_afSin[i++] = 0.9966374f;
		m_afSin[i++] = 0.9967789f;
		m_afSin[i++] = 0.9969173f;
		m_afSin[i++] = 0.9970528f;
		m_afSin[i++] = 0.9971851f;
		m_afSin[i++] = 0.9973145f;
		m_afSin[i++] = 0.9974408f;
		m_afSin[i++] = 0.9975641f;
		m_afSin[i++] = 0.9976843f;
		m_afSin[i++] = 0.9978015f;
		m_afSin[i++] = 0.9979156f;
		m_afSin[i++] = 0.9980267f;
		m_afSin[i++] = 0.9981348f;
		m_afSin[i++] = 0.9982398f;
		m_afSin[i++] = 0.9983418f;
		m_afSin[i++] = 0.9984408f;
		m_afSin[i++] = 0.9985367f;
		m_afSin[i++] = 0.9986295f;
		m_afSin[i++] = 0.9987194f;
		m_afSin[i++] = 0.9988061f;
		m_afSin[i++] = 0.9988899f;
		m_afSin[i++] = 0.9989706f;
		m_afSin[i++] = 0.9990482f;
		m_afSin[i++] = 0.9991228f;
		m_afSin[i++] = 0.9991944f;
		m_afSin[i++] = 0.9992629f;
		m_afSin[i++] = 0.9993284f;
		m_afSin[i++] = 0.9993908f;
		m_afSin[i++] = 0.9994502f;
		m_afSin[i++] = 0.9995066f;
		m_afSin[i++] = 0.9995599f;
		m_afSin[i++] = 0.9996101f;
		m_afSin[i++] = 0.9996573f;
		m_afSin[i++] = 0.9997015f;
		m_afSin[i++] = 0.9997426f;
		m_afSin[i++] = 0.9997807f;
		m_afSin[i++] = 0.9998157f;
		m_afSin[i++] = 0.9998477f;
		m_afSin[i++] = 0.9998766f;
		m_afSin[i++] = 0.9999025f;
		m_afSin[i++] = 0.9999254f;
		m_afSin[i++] = 0.9999452f;
		m_afSin[i++] = 0.9999619f;
		m_afSin[i++] = 0.9999756f;
		m_afSin[i++] = 0.9999863f;
		m_afSin[i++] = 0.9999939f;
		m_afSin[i++] = 0.9999985f;
		// Index 900 is exactly 1, the peak at 90°, and it is the centre about which the next loop
		// mirrors the quadrant.
		m_afSin[i++] = 1.0f;
		// Starting at i = 901, this writes MAX_MAPOUTLINE_OP_CNT consecutive entries of the second
		// quadrant, and each step reads one index lower in the first quadrant.
		for (int j = i; j < i + MAX_MAPOUTLINE_OP_CNT; j++)
		{
			// With i = 901, 899 - (j - i) equals 1800 - j, so each entry copies sin(180° − θ),
			// which equals sin θ. For example, j = 901 (90.1°) copies index 899 (89.9°), and j =
			// 1200 (120°) copies index 600, which is 0.8660254.
			m_afSin[j] = m_afSin[899 - (j - i)];
		}
		// 180° is written directly as zero after the mirror loop, so index 1800 holds 0 whatever
		// that loop stored there. i then becomes 1801, the start of the third and fourth
		// quadrants.
		i = 1800;
		m_afSin[i++] = 0.000000f;
		// With i = 1801 the bound i - 1 + 1800 is 3600, so j runs from 1801 to 3599, the last
		// entry of the array.
		for (int j = i; j < i - 1 + 1800; j++)
		{
			// sin(θ + 180°) equals −sin θ, so each entry negates the one 1800 places earlier,
			// which the literal block or the mirror loop has already written. For example, 2100
			// (210°) becomes −m_afSin[300] = −0.5, and 2700 (270°) becomes −m_afSin[900] = −1.
			m_afSin[j] = -m_afSin[j - 1800];
		}

		// Cosine is read off the finished sine table using cos θ = sin(θ + 90°). That is a shift
		// of 900 entries, so the whole sine table has to be filled before this loop.
		for (int j = 0; j < 3600; j++)
		{
			if (j < 2700)
			{
				// Below 2700 the read index is j + MAX_MAPOUTLINE_OP_CNT, taken further ahead in
				// the same table without any wrap.
				m_afCos[j] = m_afSin[j + MAX_MAPOUTLINE_OP_CNT];
			}
			else
			{
				// From 2700 on, j − 2700 is j + 900 − 3600, so the shift wraps to the start of the
				// table. 2700 (270°) reads m_afSin[0] = 0, and 3599 (359.9°) reads m_afSin[899].
				m_afCos[j] = m_afSin[j - 2700];
			}
		}

		// Tangent is the ratio of the two finished tables at the same index, so both tables must
		// be filled before this loop.
		for (int j = 0; j < 3600; j++)
		{
			// The test is an exact float comparison, so only entries whose cosine is precisely
			// 0.0f take the first branch. A tiny nonzero cosine still goes through the division
			// and can give a very large quotient.
			if (m_afCos[j] == 0.0f)
			{
				// Float division by zero would give infinity or NaN rather than throw, so
				// 100000000 is stored instead. The stored value is positive whatever the sign of
				// the sine at that index.
				m_afTan[j] = 100000000.0f;
			}
			else
			{
				// Index 0 gives 0 divided by m_afCos[0], which is 0 whenever that cosine is
				// nonzero. Every other index divides the two table entries that share its angle.
				m_afTan[j] = m_afSin[j] / m_afCos[j];
			}
		}

	}

	/// <summary>
	/// Table lookup for iKind 0 sine, 1 cosine, 2 tangent of fDegree, to a tenth of a degree; any
	/// angle is wrapped into 0 to 360 first.
	/// </summary>
	public float BM_GetSCTFunc(int iKind, float fDegree)
	{
		// fDegree is scaled to tenths and the cast truncates toward zero, so 45.37 becomes 453
		// (45.3°) and −0.15 becomes −1. C#'s % keeps the sign of the left operand. So 7250 (725°)
		// gives 50, while −900 (−90°) stays −900 until the next line.
		int iIdx = (int)(fDegree * 10.0f) % 3600;
		// Negative remainders lie between −3599 and −1, so adding one full turn brings them into 0
		// to 3599. For example, −900 becomes 2700 (270°) and −1 becomes 3599 (359.9°).
		if (iIdx < 0) iIdx += 3600;
		// Any iKind other than 0 or 1, including negative values, falls through to the tangent
		// table.
		switch (iKind)
		{
		case 0: return m_afSin[iIdx];
		case 1: return m_afCos[iIdx];
		default: return m_afTan[iIdx];
		}
	}

	/// <summary>
	/// Angle in degrees (-180 to 180) of the point (fdx, fdy) seen from the origin.
	/// </summary>
	public float BM_GetDegree2Point(float fdy, float fdx)
	{
		// Mathf.Atan2 returns radians from −π to π, measured from the positive x axis, and RAD2DEG
		// scales that to degrees. The y component comes first, so (fdy 1, fdx 1) gives 45 and (fdy
		// 1, fdx −1) gives 135. Swapping the arguments mirrors the angle about the 45° line.
		return Mathf.Atan2(fdy, fdx) * RAD2DEG;
	}

	/// <summary>
	/// Returns the squared Euclidean distance between (fX1, fY1) and (fX2, fY2) without taking a
	/// square root. Callers can compare it against a squared radius, or take the root themselves as
	/// BM_RadiusOverlapCircleRect does.
	/// </summary>
	public float BM_DistSquared(float fX1, float fY1, float fX2, float fY2)
	{
		// Example: (0, 0) and (3, 4) give 9 + 16 = 25. The order of the two points does not
		// matter, because each difference is squared.
		return (fX1 - fX2) * (fX1 - fX2) + (fY1 - fY2) * (fY1 - fY2);
	}

	/// <summary>
	/// For the tile square whose lower-left corner is (fX, fY) and a circle centred on (fcX, fcY):
	/// iKind 0 gives the radius at which the circle first touches the square (its nearest point),
	/// iKind 1 the radius at which it covers the square (its farthest corner).
	/// </summary>
	public float BM_RadiusOverlapCircleRect(int iKind, float fX, float fY, float fcX, float fcY)
	{
		// Width and height both come from TILE_SIZE, so the rectangle is always a square. Its
		// lower-left corner is (fX, fY) and its upper-right corner is (fX + TILE_SIZE, fY +
		// TILE_SIZE).
		float fW = TILE_SIZE;
		float fH = TILE_SIZE;
		// iKind 0 selects the nearest-point distance, and every other value falls through to the
		// farthest-corner distance below.
		if (iKind == 0)
		{
			// Clamping the centre into the square on each axis gives the point of the square
			// closest to it. A centre inside the square clamps to itself, so the result is 0. A
			// centre at (fX − 3, fY − 4) clamps to the corner (fX, fY), giving a result of 5.
			// Mathf.Clamp expects its minimum not to exceed its maximum, which holds while
			// TILE_SIZE is not negative.
			float fNearX = Mathf.Clamp(fcX, fX, fX + fW);
			float fNearY = Mathf.Clamp(fcY, fY, fY + fH);
			return Mathf.Sqrt(BM_DistSquared(fNearX, fNearY, fcX, fcY));
		}
		// The farther edge is picked on each axis independently. A centre at fX − 3 is 3 from fX
		// and TILE_SIZE + 3 from fX + TILE_SIZE, so fX + TILE_SIZE is picked. The comparison is
		// strict, so a centre exactly midway picks fX + fW, and either edge gives the same
		// distance there.
		float fFarX = (Mathf.Abs(fX - fcX) > Mathf.Abs(fX + fW - fcX)) ? fX : fX + fW;
		// The same rule applies on the vertical axis. Together with fFarX, this gives the corner
		// of the square farthest from the centre, which is the last point a growing circle
		// reaches.
		float fFarY = (Mathf.Abs(fY - fcY) > Mathf.Abs(fY + fH - fcY)) ? fY : fY + fH;
		// Continuing the example with the centre at (fX − 3, fY − 4), the result is the square
		// root of (TILE_SIZE + 3)² + (TILE_SIZE + 4)². For the same position arguments, this is
		// never smaller than the iKind 0 result.
		return Mathf.Sqrt(BM_DistSquared(fFarX, fFarY, fcX, fcY));
	}
}
