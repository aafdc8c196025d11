/*
 * Reusable character icon cell that copies a BM_cCharacterItems into the widgets inherited from
 * BM_cReUseCharIcon, with a randomised idle animation speed and optional cookie icons.
 */
using System;
using UnityEngine;

public class cSlotCharInfo : BM_cReUseCharIcon
{
    public override int Index
    {
        get
        {
            // Reports 0 until data is assigned.
            if (cItem == null) return 0;

            return cItem.Index;
        }
    }

    public override void UpdateData(IReuseCellData CellData)
    {
        cItem = CellData as BM_cCharacterItems;
        if (cItem == null) return;

        // The object is renamed to the item's index on every update.
        gameObject.name = cItem.Index.ToString();
        this.iItemIndex = cItem.Index;
        cAnimChar.mainTexture = cItem.cCharTexture;
        lbRankCount.text = cItem.iRankCount.ToString();
        lbCharName.text = cItem.strCharName;

        Animation anim = cAnimChar.gameObject.GetComponent<Animation>();
        // Colour and animation are reset so a reused cell does not keep the previous item's tint
        // or disabled animation.
        cAnimChar.color = Color.white;
        anim.enabled = true;
        // Each cell gets its own idle speed between 0.8 and 1.0, so neighbouring icons do not move
        // in step.
        anim["idle_01"].speed = UnityEngine.Random.Range(0.8f, 1.0f);

        // The primary icon is hidden when empty and reactivated otherwise, like the secondary
        // one, so a recycled cell shows it again.
        if (string.IsNullOrEmpty(cItem.strPrimaryCookie))
            cPrimaryCookie.gameObject.SetActive(false);
        else
        {
            if (!cPrimaryCookie.gameObject.activeSelf)
                cPrimaryCookie.gameObject.SetActive(true);

            cPrimaryCookie.spriteName = cItem.strPrimaryCookie;
        }

        if (string.IsNullOrEmpty(cItem.strSecondaryCookie))
            cSecondaryCookie.gameObject.SetActive(false);
        else
        {
            if (!cSecondaryCookie.gameObject.activeSelf)
                cSecondaryCookie.gameObject.SetActive(true);

            cSecondaryCookie.spriteName = cItem.strSecondaryCookie;
        }

        cSkill_Icon.spriteName = cItem.cSkill_IconName;

    }
}
