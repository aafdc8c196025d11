/*
 * Spawns one puzzle-piece sprite on the tile grid: it picks a block sprite from iDir, clones the
 * base object under trCellRoot, sets its draw order from iPuzLayer, places it at the tile, then
 * rotates it by iDir.
 */
using UnityEngine;
 

public partial class BM_cGameController : MonoSingleton<BM_cGameController> {

	GameObject BM_GetObjPuzzle( int iKind, int iTileY, int iTileX, int iDir, int iPuzLayer ) {

		int iBlockIndex = 0;


		// iDir 1–2 use block 8, 3–6 block 9, 7–10 block 10 and 11 block 11; any other value keeps
		// index 0, so sprite 257.
		switch( iDir ) {
		case 1:	iBlockIndex = 8; break;
		case 2:	iBlockIndex = 8; break;
		case 3:	iBlockIndex = 9; break;
		case 4:	iBlockIndex = 9; break;
		case 5:	iBlockIndex = 9; break;
		case 6:	iBlockIndex = 9; break;
		case 7:	iBlockIndex = 10; break;
		case 8:	iBlockIndex = 10; break;
		case 9:	iBlockIndex = 10; break;
		case 10:iBlockIndex = 10; break;
		case 11:iBlockIndex = 11; break;
		}

		GameObject goA = Instantiate( m_goBaseObj );
		goA.GetComponent<SpriteRenderer>().sprite = m_asprBlocks[ 257 + iBlockIndex ];

		// For example, iPuzLayer 0 gives -20010 + 10 * 2500 = 4990, and each further layer adds
		// 5000.
		goA.GetComponent<SpriteRenderer>().sortingOrder = -20010 + (5 + iPuzLayer * 2) * 2500;
			
		goA.transform.parent = trCellRoot;

		goA.transform.localScale 		= new Vector3 (1f, 1f, 1f);
		// Y is negated so higher row numbers sit lower on screen.
		goA.transform.localPosition 	= new Vector3( (float)(iTileX* TILE_SIZE), (float)(-iTileY* TILE_SIZE),0 );
		goA.transform.localRotation 	= Quaternion.Euler(new Vector3 (0, 0, 0));


		// Within each sprite group, iDir steps the rotation by 90 degrees clockwise; cases 1, 3, 7
		// and 11 keep the zero rotation set above.
		switch( iDir ) {
		case 1:	
			break;
		case 2: 
			goA.transform.localRotation 	= Quaternion.Euler(new Vector3 (0, 0, -90)); 
			break;
		case 3:	
			break;
		case 4: 
			goA.transform.localRotation 	= Quaternion.Euler(new Vector3 (0, 0, -90)); 
			break;
		case 5: 
			goA.transform.localRotation 	= Quaternion.Euler(new Vector3 (0, 0, -180)); 
			break;
		case 6: 
			goA.transform.localRotation 	= Quaternion.Euler(new Vector3 (0, 0, -270)); 
			break;
		case 7:	
			break;
		case 8: 
			goA.transform.localRotation 	= Quaternion.Euler(new Vector3 (0, 0, -90)); 
			break;
		case 9: 
			goA.transform.localRotation 	= Quaternion.Euler(new Vector3 (0, 0, -180)); 
			break;
		case 10: 
			goA.transform.localRotation 	= Quaternion.Euler(new Vector3 (0, 0, -270)); 
			break;
		case 11:
			break;
		}

		return goA;
	}
}
