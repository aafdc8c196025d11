// Stands in for the NGUI reusable scroll-list add-on: a grid that holds its data list, shows a cell per item and calls each cell's UpdateData with it.
using System;
using System.Collections.Generic;
using UnityEngine;

public interface IReuseCellData
{
	int Index { get; set; }
}

public class UIReuseScrollViewCell : MonoBehaviour
{
	internal int m_iShownIndex = -1;

	// The index of the item the cell shows.
	public virtual int Index { get { return m_iShownIndex; } }

	public virtual void UpdateData(IReuseCellData CellData) { }
}

public class UIReuseScrollView : UIScrollView
{
	public bool bEnableScroll = true;

	// The list's owners reach for the scroll view's SpringPanel, which is kept there switched off until a move needs it.
	protected override void Awake()
	{
		base.Awake();
		if (GetComponent<SpringPanel>() == null) gameObject.AddComponent<SpringPanel>().enabled = false;
	}
}

public class UIReuseGrid : MonoBehaviour
{
	public GameObject m_ScrollViewPrefab;
	public List<IReuseCellData> m_listData = new List<IReuseCellData>();
	// Distance between two cells, down the list.
	public float m_CellHeight = 100f;

	UIReuseScrollView mScrollView;
	Func<GameObject> mCreateCell;
	List<UIReuseScrollViewCell> mCells = new List<UIReuseScrollViewCell>();

	// The scroll view the grid sits in (found above the grid, or made on its parent).
	public UIReuseScrollView m_ReuseScrollView
	{
		get
		{
			if (mScrollView == null)
			{
				mScrollView = GetComponentInParent<UIReuseScrollView>();
				if (mScrollView == null)
				{
					GameObject go = (transform.parent != null) ? transform.parent.gameObject : gameObject;
					mScrollView = go.AddComponent<UIReuseScrollView>();
				}
			}
			return mScrollView;
		}
		set { mScrollView = value; }
	}

	public UIReuseScrollViewCell[] CellListData { get { return mCells.ToArray(); } }

	public int MaxCellList { get { return mCells.Count; } }

	public int MaxCellData { get { return m_listData.Count; } }

	// createCell makes one cell object; it may give null, and then no cell is made.
	public void InitData(Func<GameObject> createCell)
	{
		mCreateCell = createCell;
	}

	public void AddItem(IReuseCellData item, bool bUpdate)
	{
		m_listData.Add(item);
		if (bUpdate) UpdateAllCellData();
	}

	public void ClearItem(bool bResetPos)
	{
		m_listData.Clear();
		foreach (UIReuseScrollViewCell cell in mCells)
			if (cell != null) cell.gameObject.SetActive(false);
		if (bResetPos) m_ReuseScrollView.ResetPosition();
	}

	public void RemoveCellAll()
	{
		foreach (UIReuseScrollViewCell cell in mCells)
			if (cell != null) Destroy(cell.gameObject);
		mCells.Clear();
	}

	public IReuseCellData GetCellData(int iIndex) { return m_listData[iIndex]; }

	// One cell per item, made when missing, placed down the list and given its item; spare cells are hidden.
	public void UpdateAllCellData()
	{
		while (mCells.Count < m_listData.Count && MakeCell()) { }
		for (int i = 0; i < mCells.Count; i++)
		{
			UIReuseScrollViewCell cell = mCells[i];
			bool bShow = i < m_listData.Count;
			cell.gameObject.SetActive(bShow);
			if (bShow) ShowCell(cell, i);
		}
	}

	public void UpdateCellData(int iIndex) { UpdateCellData(iIndex, null); }

	public void UpdateCellData(int iIndex, IReuseCellData data)
	{
		if (data != null) m_listData[iIndex] = data;
		if (iIndex >= 0 && iIndex < mCells.Count && iIndex < m_listData.Count) ShowCell(mCells[iIndex], iIndex);
	}

	// Scrolls so that item iIndex is at the top of the view.
	public void SetPostion(int iIndex)
	{
		UIReuseScrollView sv = m_ReuseScrollView;
		sv.ResetPosition();
		sv.transform.localPosition += new Vector3(0f, Mathf.Max(0, iIndex) * m_CellHeight, 0f);
		sv.UpdateScrollbars();
	}

	bool MakeCell()
	{
		GameObject go = (mCreateCell != null) ? mCreateCell() : null;
		if (go == null) return false;
		UIReuseScrollViewCell cell = go.GetComponent<UIReuseScrollViewCell>();
		if (cell == null) cell = go.GetComponentInChildren<UIReuseScrollViewCell>();
		if (cell == null)
		{
			Destroy(go);
			return false;
		}
		go.transform.parent = transform;
		go.transform.localScale = Vector3.one;
		mCells.Add(cell);
		return true;
	}

	void ShowCell(UIReuseScrollViewCell cell, int i)
	{
		cell.m_iShownIndex = i;
		cell.transform.localPosition = new Vector3(0f, -i * m_CellHeight, 0f);
		cell.UpdateData(m_listData[i]);
	}
}
