/* ///////////////////////////////////////////////////////////////////////////////////////
 * Description : Cell 컨트롤을하기위한 Script 입니다.
/////////////////////////////////////////////////////////////////////////////////////// */


using UnityEngine;


/// <summary>
/// Scroll-view cell that renders an ItemCellData's image name and index into a single label.
/// </summary>
public class TestCell : UIReuseScrollViewCell  {

    public UILabel label;  


    

    public override void UpdateData(IReuseCellData CellData)
    {
        ItemCellData item = CellData as ItemCellData;
        // Any other data type, or null, returns early, so a reused cell keeps its previous text.
        if (item == null)
            return;
        

        // Example: ImgName "apple" with Index 3 shows "apple 3"; a null ImgName formats as empty.
        label.text = string.Format("{0} {1}",item.ImgName ,item.Index);
         
    }
}
