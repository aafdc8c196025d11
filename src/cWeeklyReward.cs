/*
 * Scroll view cell for one weekly PVP reward row: it turns a BM_cItemPVPRewardInfo into a rank
 * range label, a gem tier sprite, gem and item counts, and an item icon. GetRankBand and
 * GemSpriteName read cItem directly, so UpdateData must have stored an item before they are used.
 */
using System;
using UnityEngine;

public class cWeeklyReward : UIReuseScrollViewCell
{
    public BM_cItemPVPRewardInfo cItem;

    public UILabel lbRank;
    public UISprite sprRewardSize;
    public UISprite sprRewardItem;
    public UILabel lbRewardValue;
    public UILabel lbRewardGachaValue;

        public override int Index
        {
            get
            {
                // Reports 0 until data is assigned.
                if (cItem == null)  return 0;

                return cItem.Index;
            }
        }

        public string GetRankBand
        {
            get
            {
                // iRankBand holds the band's last rank, and the label starts one past the previous
                // band, so 30 gives "11 - 30" after band 10. -1 is the open band from 1001, and
                // any other value gives an empty label.
                switch(cItem.iRankBand)
                {
                    case 1: return "1";
                    case 2: return "2";
                    case 3: return "3";
                    case 10: return "4 - 10";
                    case 30: return "11 - 30";
                    case 60: return "31 - 60";
                    case 100: return "61 - 100";
                    case 200: return "101 - 200";
                    case 300: return "201 - 300";
                    case 400: return "301 - 400";
                    case 500: return "401 - 500";
                    case 700: return "501 - 700";
                    case 1000: return "701 - 1000";
                    case -1: return "1001 - ";
                }

                return string.Empty;
            }
        }

        public string GemSpriteName
        {
            get
            {
                // Tiers by gem count are 120 and up, 90-119, 60-89, 30-59 and 6-29; 5 or fewer,
                // including 0, fall to the lowest tier. For example, 45 gems gives
                // PVP_Diamond_30up.
                if (cItem.iGetGem > 119)
                    return "PVP_Diamond_120up"; 

                if (cItem.iGetGem <= 119 && cItem.iGetGem > 89)
                    return "PVP_Diamond_90up"; 

                if (cItem.iGetGem <= 89 && cItem.iGetGem > 59)
                    return "PVP_Diamond_60up"; 

                if (cItem.iGetGem <= 59 && cItem.iGetGem > 29)
                    return "PVP_Diamond_30up"; 

                if (cItem.iGetGem <= 29 && cItem.iGetGem > 5)
                    return "PVP_Diamond_5up"; 

                // 1겜
                return "PVP_Diamond_1up"; 
            }
        }


        public override void UpdateData(IReuseCellData CellData)
        {
            cItem = CellData as BM_cItemPVPRewardInfo;
            if (cItem == null) return;   

            lbRank.text = GetRankBand;

            lbRewardValue.text = cItem.iGetGem.ToString();
            lbRewardGachaValue.text = cItem.iGettemsCount.ToString();

            sprRewardSize.spriteName = GemSpriteName;
            // Tier sprites can differ in size, so the widget is resized to the new sprite's native
            // size.
            sprRewardSize.MakePixelPerfect();

            // Only the listed item indexes set a sprite; any other index keeps the sprite name
            // from earlier data.
            switch(cItem.iGetItemIndex)
            {
                case 1:
                    sprRewardItem.spriteName = "UI_Shoip_Item_Gach_01";
                    break;
                case 2:
                    sprRewardItem.spriteName = "UI_Shoip_Item_Gach_03";
                    break;
                case 3:
                    sprRewardItem.spriteName = "UI_Shop_Item_DollKey";
                    break;
                case 9:
                    sprRewardItem.spriteName = "UI_Shop_Item_Diamond";
                    break;
                case 15:
                    sprRewardItem.spriteName = "UI_Shop_Item_Heart";
                    break;
                case 16:
                    sprRewardItem.spriteName = "UI_PVP_BlueHeart";
                    break;
                case 20:
                    sprRewardItem.spriteName = "UI_Button_Ingame_Item_Time";
                    break;
                case 21:
                    sprRewardItem.spriteName = "UI_Button_Ingame_Item_One";
                    break;
                case 22:
                    sprRewardItem.spriteName = "UI_Button_Ingame_Item_Cross_ani";
                    break;
                case 23:
                    sprRewardItem.spriteName = "UI_PVP_BoosterPotion";
                    break;
            }
        }
}
