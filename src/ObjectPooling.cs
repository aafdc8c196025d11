/*
 * Keeps a fixed-size pool of inactive clones of one prefab under a pool transform and hands them
 * out instead of instantiating new ones. OPool_Create must run first and rebuilds from scratch
 * each time. OPool_NewItem activates the first free slot; the remove methods match by reference,
 * mark the slot free and deactivate it. The pool never grows, so once every slot is active,
 * requests return null.
 */
using UnityEngine;

public class ObjectPooling
{
	private class Item
	{
		public bool active;

		public GameObject gameObject;
	}

	private Item[] table;

	private Transform trPoolName;

	public ObjectPooling()
	{
	
	}

	public void OPool_Create(GameObject original, Transform trPool, string strName, int count)
	{
		// Destroys clones from any earlier Create, so calling it again replaces the pool rather
		// than adding to it.
		OPool_Dispose();
		table = new Item[count];
		trPoolName = trPool;
		for (int i = 0; i < count; i++)
		{
			Item item = new Item();
			item.active = false;
			item.gameObject = Object.Instantiate(original) as GameObject;
			// The index is appended, so strName "Item" with count 3 gives Item0, Item1 and Item2.
			item.gameObject.name = strName + i;
			item.gameObject.transform.parent = trPoolName;
			item.gameObject.SetActive(false);
			table[i] = item;
		}
	}

	public GameObject OPool_NewItem()
	{
		if (table == null)
		{
			return null;
		}
		int iPoolSize = table.Length;
		for (int i = 0; i < iPoolSize; i++)
		{
			Item item = table[i];
			// The first free slot wins, so lower indexes are reused first.
			if (!item.active)
			{
				item.active = true;
				item.gameObject.SetActive(true);
				return item.gameObject;
			}
		}
		return null;
	}

	public void OPool_RemoveCookieItem(GameObject gameObject)
	{
		if (table == null || gameObject == null)
		{
			return;
		}
		int iPoolSize = table.Length;
		for (int i = 0; i < iPoolSize; i++)
		{
			Item item = table[i];
			if (item.gameObject == gameObject)
			{
				item.active = false;
				// Re-parenting puts the object back under the pool if a caller moved it while it
				// was in use.
				item.gameObject.transform.parent = trPoolName;
				// Both controller calls run while the object is still active, before
				// SetActive(false).
				MonoSingleton<BM_cGameController>.Instance.BM_CheckShowtimeIdxCookie(gameObject);
				MonoSingleton<BM_cGameController>.Instance.BM_CheckDieArrayCookie(gameObject);
				item.gameObject.SetActive(false);
				break;
			}
		}
	}

	public void OPool_RemoveItem(GameObject gameObject)
	{
		if (table == null || gameObject == null)
		{
			return;
		}
		int iPoolSize = table.Length;
		for (int i = 0; i < iPoolSize; i++)
		{
			Item item = table[i];
			if (item.gameObject == gameObject)
			{
				item.active = false;
				item.gameObject.transform.parent = trPoolName;
				item.gameObject.SetActive(false);
				break;
			}
		}
	}

	public void OPool_ClearItem()
	{
		if (table == null)
		{
			return;
		}
		int iPoolSize = table.Length;
		for (int i = 0; i < iPoolSize; i++)
		{
			Item item = table[i];
			// Only the active flag and visibility change here; unlike the remove methods, parents
			// are not reset.
			if (item != null && item.active)
			{
				item.active = false;
				item.gameObject.SetActive(false);
			}
		}
	}

	public void OPool_Dispose()
	{
		if (table != null)
		{
			int iPoolSize = table.Length;
			for (int i = 0; i < iPoolSize; i++)
			{
				Item item = table[i];
				Object.Destroy(item.gameObject);
			}
			// With the table null, OPool_NewItem returns null and the remove methods do nothing
			// until Create runs again.
			table = null;
		}
	}
}
