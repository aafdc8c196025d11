/*
 * Drives a shop item button. Pressing plays a button animation through the UI controller for the
 * current scene, and Start caches the shop UI from that same controller. Clicking passes iBuyIdx
 * and iStoreType to that shop UI, except during the tutorial.
 */
using UnityEngine;

public class BM_cBtnShopItem : MonoBehaviour
{
    public BM_cShopUI   cShopUI;
    public int  iBuyIdx;
    public int  iStoreType;

    void    OnPress(bool bPress)
    {
        if(bPress==true)
        {
            switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
            {
                case "0_World_Map":
                case "0_Lobby":     MonoSingleton<BM_cUIController>.Instance.UIButtonAni(gameObject);         break;
                case "0_InGame":    MonoSingleton<BM_cUIController>.Instance.UIButtonAni(gameObject);         break;
                case "0_PVP":       FindObjectOfType<BM_cUIPVPController>().UIButtonAni (gameObject);         break;
            }
        }
    }

    void OnClick()
    {
        // Clicks are ignored during the tutorial, in step with BM_cShopUI turning off its tab
        // colliders then.
        if (MonoSingleton<BM_cAppController>.Instance.m_bTutorial)
            return;

        if (cShopUI)
        {
            cShopUI.BM_BTN_BUY(iBuyIdx, iStoreType);
        }
    }

    void Start()
    {
        // In any scene other than the four listed, cShopUI keeps its inspector value, and OnClick
        // does nothing while it is null.
        switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
        {
            case "0_World_Map":
            case "0_Lobby":     cShopUI = MonoSingleton<BM_cUIController>.Instance.cShopUI;         break;
            case "0_PVP":       cShopUI = FindObjectOfType<BM_cUIPVPController>().cShopUI;          break;
            case "0_InGame":    cShopUI = MonoSingleton<BM_cUIController>.Instance.cShopUI;         break;
        }
    }
}
