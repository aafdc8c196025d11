/* ///////////////////////////////////////////////////////////////////////////////////////
 * Description : CellData 를 정의합니다. 
/////////////////////////////////////////////////////////////////////////////////////// */


using UnityEngine;


/// <summary>
/// Row data for the reusable scroll view; Index and m_Index refer to the same stored value.
/// </summary>
public class ItemCellData : IReuseCellData  {
    
    public int m_Index;



    public string ImgName;
    public string Value;
    /// <summary>
    /// Exposes m_Index through the IReuseCellData contract, so writes through either name stay in
    /// sync.
    /// </summary>
    public int Index
    {
        set{ m_Index = value; }
        get { return m_Index; }
    }
}
