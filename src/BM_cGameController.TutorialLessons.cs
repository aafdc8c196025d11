/*
 * Runs scripted tutorial lessons inside the battle controller as one coroutine, with the lesson
 * picked by the app controller's current tutorial index. Each lesson moves a clip rectangle over a
 * region of the screen, then waits on the talk component's StartTutorialTalk coroutine. The shared
 * talk index is post-incremented on every call, so successive calls show successive lines. Some
 * lessons pause play through bPlayGame or time-stop flags, wait for player input through
 * BM_coTutorialAction, or run BM_coTutorialReplay alongside a talk and clear m_bTutorialReplay
 * afterwards. Every listed lesson ends in BM_TutorialEnd; an index with no case, such as 15, 18 or
 * 21, does nothing.
 */
using System.Collections;
using UnityEngine;

public partial class BM_cGameController : MonoSingleton<BM_cGameController>
{
    /// <summary>
    /// Must be run through StartCoroutine, because every step yields. It is one long script: each
    /// lesson is a fixed sequence of highlight, talk and wait steps. Nothing is returned; all
    /// effects go through the talk component, the app controller's tutorial fields and this
    /// controller's play flags.
    /// </summary>
    private IEnumerator BM_coTutorial()
    {
        // These anchors are shared by all lessons. fLBCharX with fLBCharY or fLTCharY gives the
        // talk position passed to StartTutorialTalk. Most clip and finger positions are written as
        // offsets from fStartTileX/fStartTileY, so moving the origin shifts all of them together.
        // For example, (fStartTileX + 247.9, fStartTileY - 207.2) resolves to (-48.1, 14.8).
        float fLBCharX = -250f;
        float fLBCharY = -450f;
        float fLTCharY = 400f;
        float fStartTileX = -296f;
        float fStartTileY = 222f;
        // The component is fetched once and reused by every step below. If goTutoObject has no
        // BM_cTutoTalk, cTutoTalk is null and the first call on it fails.
        BM_cTutoTalk cTutoTalk = MonoSingleton<BM_cAppController>.Instance.goTutoObject.GetComponent<BM_cTutoTalk>();
        // Only the listed indices run a lesson. Any other value falls out of the switch, so the
        // coroutine ends without calling BM_TutorialEnd.
        switch (MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx)
        {
        case 3:
        {
            // Play is held off only while the first line is shown. It is switched back on before
            // the timed highlights that follow.
            bPlayGame = false;
            // The first vector is the rectangle's origin and the second its size. Here that is
            // (-296, 244.2) with size 592 x 717.8.
            cTutoTalk.SetClipPanel(new Vector2(fStartTileX, fStartTileY + 22.2f), new Vector2(592f, 717.8f));
            // The post-increment passes the current talk index and then advances it, so each call
            // shows the next line. Adding, removing or reordering a talk call shifts every later
            // line of the lesson.
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));
            bPlayGame = true;
            // The selected body object is hidden after the opening talk, before the timed
            // highlights start.
            cTutoTalk._sSelectedBody.goBody.SetActive(false);
            // These are two timed highlights of the same size, 592 x 266.4. The first sits at y
            // 244.2 for 2 seconds, the second at y -207.2 (222 - 429.2) for 2.5 seconds, with no
            // player input in between.
            cTutoTalk.SetClipPanel(new Vector2(fStartTileX, fStartTileY + 22.2f), new Vector2(592f, 266.4f));
            yield return new WaitForSeconds(2f);
            cTutoTalk.SetClipPanel(new Vector2(fStartTileX, fStartTileY - 429.2f), new Vector2(592f, 266.4f));
            yield return new WaitForSeconds(2.5f);
            // The replay is started without waiting, so it runs alongside the talk on the next
            // line. m_bTutorialReplay is cleared only after that talk returns.
            StartCoroutine(BM_coTutorialReplay(0));
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));
            MonoSingleton<BM_cAppController>.Instance.m_bTutorialReplay = false;
            // The origin with a 0.1 x 0.1 size leaves a near-zero highlight rectangle. Other
            // lessons use the same call when a line should point at nothing.
            cTutoTalk.SetClipPanel(new Vector2(0f, 0f), new Vector2(0.1f, 0.1f));
            // Shows block sprite 1 as a 74 x 74 image at (-37, -392.2) during the next talk.
            // DisableDescTextureImg removes it right after.
            cTutoTalk.SetDescTextureImg(new Vector2(fStartTileX + 259f, fStartTileY - 614.2f), new Vector2(74f, 74f), m_asprBlocks[1]);
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));
            cTutoTalk.DisableDescTextureImg();
            // The highlight keeps the same origin (-48.1, 14.8) across two talks. It widens from
            // 96.2 x 266.4 to 170.2 x 273.8 so the second line covers a larger area.
            cTutoTalk.SetClipPanel(new Vector2(fStartTileX + 247.9f, fStartTileY - 207.2f), new Vector2(96.2f, 266.4f));
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));
            cTutoTalk.SetClipPanel(new Vector2(fStartTileX + 247.9f, fStartTileY - 207.2f), new Vector2(170.2f, 273.8f));
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));
            cTutoTalk.SetClipPanel(new Vector2(fStartTileX, fStartTileY + 22.2f), new Vector2(592f, 717.8f));
            // A second replay variant, index 1, runs during the next talk, and its flag is cleared
            // after that talk returns.
            StartCoroutine(BM_coTutorialReplay(1));
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));
            MonoSingleton<BM_cAppController>.Instance.m_bTutorialReplay = false;
            // The finger points at (325.6, 532.8), and the next line puts a 74 x 74 highlight at
            // (273.8, 606.8) for the closing talk.
            cTutoTalk.EnableFinger(new Vector2(fStartTileX + 621.6f, fStartTileY + 310.8f), true, false, false);
            cTutoTalk.SetFingerImg(0);
            cTutoTalk.SetClipPanel(new Vector2(fStartTileX + 569.8f, fStartTileY + 384.8f), new Vector2(74f, 74f));
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));
            BM_TutorialEnd();
            break;
        }
        case 4:
        {
            // fGap holds the local x of the chosen character. All highlights in this lesson are
            // placed relative to it, so they follow that character's slot.
            float fGap = 0f;
            // -1 marks that no character has been chosen yet, so the second search can tell
            // whether the first one found a slot.
            MonoSingleton<BM_cAppController>.Instance.m_iTutoCharIdx = -1;
            int i;
            for (i = 0; i < 3; i++)
            {
                // The first pass takes the first of slots 0..2 whose deck value is non-negative
                // and whose integer division by 5 gives 0, which means a value of 0 to 4. For
                // example, 3 / 5 = 0 matches, while 7 / 5 = 1 does not.
                if (asIngameChar[i].aiCharDeck > -1 && asIngameChar[i].aiCharDeck / 5 == 0)
                {
                    MonoSingleton<BM_cAppController>.Instance.m_iTutoCharIdx = i;
                    fGap = asIngameChar[i].goCharacter.transform.localPosition.x;
                    break;
                }
            }
            // If no slot has a deck value of 0 to 4, this pass falls back to the first slot with
            // any deck value above -1. Later indexing with m_iTutoCharIdx assumes one of the two
            // passes found a slot.
            if (MonoSingleton<BM_cAppController>.Instance.m_iTutoCharIdx == -1)
            {
                for (i = 0; i < 3; i++)
                {
                    if (asIngameChar[i].aiCharDeck > -1)
                    {
                        MonoSingleton<BM_cAppController>.Instance.m_iTutoCharIdx = i;
                        fGap = asIngameChar[i].goCharacter.transform.localPosition.x;
                        break;
                    }
                }
            }
            // The highlight is centred on the chosen character. With fGap = 100, the rectangle is
            // at (18.6, 444) with size 185 x 185.
            cTutoTalk.SetClipPanel(new Vector2(fGap - 81.4f, fStartTileY + 222f), new Vector2(185f, 185f));
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));
            // This narrows to a 37 x 37 rectangle at (fGap - 37, 466.2) for the second line, and
            // the next call restores the 185 x 185 view.
            cTutoTalk.SetClipPanel(new Vector2(fGap - 37f, fStartTileY + 244.2f), new Vector2(37f, 37f));
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));
            cTutoTalk.SetClipPanel(new Vector2(fGap - 81.4f, fStartTileY + 222f), new Vector2(185f, 185f));
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));
            // Sets the chosen character's gauge to one above its iMaxGage before the following
            // line is shown. For example, a max of 100 becomes 101.
            BM_SetCharGageValue(MonoSingleton<BM_cAppController>.Instance.m_iTutoCharIdx, asIngameChar[MonoSingleton<BM_cAppController>.Instance.m_iTutoCharIdx].iMaxGage + 1);
            // The highlight moves to an 88.8 x 74 rectangle at (fGap - 37, 495.8), over the area
            // just changed by the gauge call.
            cTutoTalk.SetClipPanel(new Vector2(fGap - 37f, fStartTileY + 273.8f), new Vector2(88.8f, 74f));
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));
            // A wide 791.8 x 717.8 rectangle at (-407, 244.2) frames most of the screen for the
            // closing line.
            cTutoTalk.SetClipPanel(new Vector2(fStartTileX - 111f, fStartTileY + 22.2f), new Vector2(791.8f, 717.8f));
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));
            BM_TutorialEnd();
            break;
        }
        case 5:
            // This lesson highlights a 266.4 x 170.2 area at (-129.5, 7.4) for the opening line.
            cTutoTalk.SetClipPanel(new Vector2(fStartTileX + 166.5f, fStartTileY - 214.6f), new Vector2(266.4f, 170.2f));
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));
            // The body is hidden before handing over to BM_coTutorialAction. The lesson does not
            // continue until that coroutine finishes.
            cTutoTalk._sSelectedBody.goBody.SetActive(false);
            yield return StartCoroutine(BM_coTutorialAction());
            cTutoTalk.SetClipPanel(new Vector2(fStartTileX + 244.2f, fStartTileY - 288.6f), new Vector2(103.6f, 96.2f));
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));
            // A 791.8 x 569.8 view at (-407, 170.2) frames the board for the last line.
            cTutoTalk.SetClipPanel(new Vector2(fStartTileX - 111f, fStartTileY - 51.8f), new Vector2(791.8f, 569.8f));
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));
            BM_TutorialEnd();
            break;

        case 6:
            // m_bConceptTimeStop is set at the start and is not reset anywhere in this lesson.
            m_bConceptTimeStop = true;
            cTutoTalk.SetClipPanel(new Vector2(fStartTileX - 111f, fStartTileY + 22.2f), new Vector2(791.8f, 717.8f));
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));
            cTutoTalk.SetClipPanel(new Vector2(fStartTileX - 111f, fStartTileY - 125.8f), new Vector2(791.8f, 414.4f));
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));
            // A 103.6 x 96.2 highlight at (251.6, 7.4) shows the spot the player acts on in the
            // BM_coTutorialAction step that follows.
            cTutoTalk.SetClipPanel(new Vector2(fStartTileX + 547.6f, fStartTileY - 214.6f), new Vector2(103.6f, 96.2f));
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));
            cTutoTalk._sSelectedBody.goBody.SetActive(false);
            yield return StartCoroutine(BM_coTutorialAction());
            // After the player's action, the same wide strip at (-407, 96.2) is shown first 266.4
            // tall and then 414.4 tall.
            cTutoTalk.SetClipPanel(new Vector2(fStartTileX - 111f, fStartTileY - 125.8f), new Vector2(791.8f, 266.4f));
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));
            cTutoTalk.SetClipPanel(new Vector2(fStartTileX - 111f, fStartTileY - 125.8f), new Vector2(791.8f, 414.4f));
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));
            BM_TutorialEnd();
            break;

        case 7:
            cTutoTalk.SetClipPanel(new Vector2(0f, 0f), new Vector2(0.1f, 0.1f));
            // This lesson and several later ones pass fLTCharY instead of fLBCharY, so the talk
            // position uses y 400 rather than -450.
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLTCharY), false));
            // m_iTutoProgressCnt is 1 only for the span that includes the player's action, and it
            // is set back to 0 once BM_coTutorialAction returns.
            MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt = 1;
            cTutoTalk.SetClipPanel(new Vector2(fStartTileX + 92.5f, fStartTileY - 370f), new Vector2(170.2f, 244.2f));
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLTCharY), false));
            cTutoTalk._sSelectedBody.goBody.SetActive(false);
            yield return StartCoroutine(BM_coTutorialAction());
            MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt = 0;
            cTutoTalk.SetClipPanel(new Vector2(0f, 0f), new Vector2(0.1f, 0.1f));
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLTCharY), false));
            BM_TutorialEnd();
            break;
        case 8:
            // The finger is turned off before the lesson starts, so nothing shown earlier stays on
            // screen.
            cTutoTalk.DisableFinger();
            {
                // fGap2 is the boss character's local x. The first and last highlights are placed
                // relative to it: with x = 0, the rectangle is at (-125.8, 518) with size 229.4 x
                // 259.
                float fGap2 = sIngameBossChar.goCharacter.transform.localPosition.x;
                cTutoTalk.SetClipPanel(new Vector2(fGap2 - 125.8f, fStartTileY + 296f), new Vector2(229.4f, 259f));
                yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));
                cTutoTalk.EnableFinger(new Vector2(fStartTileX + 444f, fStartTileY + 281.2f), true);
                cTutoTalk.SetFingerImg(0);
                // The finger tweens back and forth (PingPong, 1 second) between x 148 and 333 at y
                // 503.2, under a 296 x 74 highlight at (74, 599.4).
                cTutoTalk.MoveFinger(new Vector2(fStartTileX + 444f, fStartTileY + 281.2f), new Vector2(fStartTileX + 629f, fStartTileY + 281.2f), UITweener.Style.PingPong, 1f);
                cTutoTalk.SetClipPanel(new Vector2(fStartTileX + 370f, fStartTileY + 377.4f), new Vector2(296f, 74f));
                yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));
                cTutoTalk.DisableFinger();
                // This call passes two extra true arguments. Among the shown lessons, the same
                // form appears only here and in lesson 11.
                cTutoTalk.SetClipPanel(new Vector2(fStartTileX - 88.8f, fStartTileY + 333f), new Vector2(192.4f, 111f), true, true);
                yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));
                cTutoTalk.SetClipPanel(new Vector2(fGap2 - 125.8f, fStartTileY + 296f), new Vector2(229.4f, 259f));
                yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));
                BM_TutorialEnd();
                break;
            }
        case 9:
            cTutoTalk.SetClipPanel(new Vector2(0f, 0f), new Vector2(0.1f, 0.1f));
            // The talk position is lowered by 10 to y -460 for every line of this lesson.
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY - 10f), false));
            cTutoTalk.SetClipPanel(new Vector2(fStartTileX - 111f, fStartTileY - 207.2f), new Vector2(791.8f, 333f));
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY - 10f), false));
            // Replay 0 is started without waiting during the third talk. The flag is cleared after
            // that talk, before the closing wide strip at (-407, 14.8).
            StartCoroutine(BM_coTutorialReplay(0));
            cTutoTalk.SetClipPanel(new Vector2(fStartTileX + 92.5f, fStartTileY - 296f), new Vector2(244.2f, 244.2f));
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY - 10f), false));
            MonoSingleton<BM_cAppController>.Instance.m_bTutorialReplay = false;
            cTutoTalk.SetClipPanel(new Vector2(fStartTileX - 111f, fStartTileY - 207.2f), new Vector2(791.8f, 333f));
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY - 10f), false));
            BM_TutorialEnd();
            break;
        case 10:
            // Two talks run during replay 0, then the lesson waits SKILL_EF_BG_BLACK_TIME seconds
            // before starting replay 1 for the third talk.
            cTutoTalk.DisableFinger();
            StartCoroutine(BM_coTutorialReplay(0));
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));
            MonoSingleton<BM_cAppController>.Instance.m_bTutorialReplay = false;
            yield return new WaitForSeconds(SKILL_EF_BG_BLACK_TIME);
            StartCoroutine(BM_coTutorialReplay(1));
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));
            MonoSingleton<BM_cAppController>.Instance.m_bTutorialReplay = false;
            cTutoTalk.SetClipPanel(new Vector2(fStartTileX + 414.4f, fStartTileY + 384.8f), new Vector2(229.4f, 88.8f));
            // The finger is enabled at (288.6, 481), but the tween on the next lines runs between
            // x 148 and 333 at y 503.2, so that is where it ends up moving.
            cTutoTalk.EnableFinger(new Vector2(fStartTileX + 584.6f, fStartTileY + 259f), true, false, false);
            cTutoTalk.SetFingerImg(0);
            cTutoTalk.MoveFinger(new Vector2(fStartTileX + 444f, fStartTileY + 281.2f), new Vector2(fStartTileX + 629f, fStartTileY + 281.2f), UITweener.Style.PingPong, 1f);
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));
            BM_TutorialEnd();
            break;
        case 11:
            cTutoTalk.DisableFinger();
            // The finger works at y -592 (222 - 814) and tweens from x 162.8 to 333. EnableFinger,
            // MoveFinger and the highlights here pass the extra true arguments.
            cTutoTalk.EnableFinger(new Vector2(fStartTileX + 458.8f, fStartTileY - 814f), true, true, true);
            cTutoTalk.SetFingerImg(0);
            cTutoTalk.MoveFinger(new Vector2(fStartTileX + 458.8f, fStartTileY - 814f), new Vector2(fStartTileX + 629f, fStartTileY - 814f), UITweener.Style.PingPong, 1f, true, true);
            cTutoTalk.SetClipPanel(new Vector2(fStartTileX + 370f, fStartTileY - 688.2f), new Vector2(296f, 148f), true, true);
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLTCharY), false));
            cTutoTalk.DisableFinger();
            cTutoTalk.SetClipPanel(new Vector2(fStartTileX + 518f, fStartTileY - 688.2f), new Vector2(148f, 148f), true, true);
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLTCharY), false));
            cTutoTalk.SetClipPanel(new Vector2(fStartTileX - 111f, fStartTileY - 281.2f), new Vector2(791.8f, 407f));
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLTCharY), false));
            cTutoTalk.SetClipPanel(new Vector2(fStartTileX + 518f, fStartTileY - 688.2f), new Vector2(148f, 148f), true, true);
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLTCharY), false));
            // The progress count is 1 for the first player action and 3 for the second. The second
            // action is highlighted by an 88.8 x 81.4 rectangle at (-44.4, -222).
            MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt = 1;
            cTutoTalk._sSelectedBody.goBody.SetActive(false);
            yield return StartCoroutine(BM_coTutorialAction());
            MonoSingleton<BM_cAppController>.Instance.m_iTutoProgressCnt = 3;
            cTutoTalk.SetClipPanel(new Vector2(fStartTileX + 251.6f, fStartTileY - 444f), new Vector2(88.8f, 81.4f));
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLTCharY), false));
            cTutoTalk._sSelectedBody.goBody.SetActive(false);
            yield return StartCoroutine(BM_coTutorialAction());
            // Once both actions are done, BM_ItemShowEfDestory runs before the closing line.
            BM_ItemShowEfDestory();
            cTutoTalk.SetClipPanel(new Vector2(0f, 0f), new Vector2(0.1f, 0.1f));
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLTCharY), false));
            BM_TutorialEnd();
            break;
        case 12:
            // This lesson opens on a 96.2 x 236.8 column at (-48.1, -74), then keeps a 569.8 x 259
            // rectangle at (-284.9, -59.2) for the remaining lines.
            cTutoTalk.SetClipPanel(new Vector2(fStartTileX + 247.9f, fStartTileY - 296f), new Vector2(96.2f, 236.8f));
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLTCharY), false));
            cTutoTalk.SetClipPanel(new Vector2(fStartTileX + 11.1f, fStartTileY - 281.2f), new Vector2(569.8f, 259f));
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLTCharY), false));
            // Replay 0 starts without waiting here. This lesson has no reset of m_bTutorialReplay
            // before BM_TutorialEnd.
            StartCoroutine(BM_coTutorialReplay(0));
            cTutoTalk.SetClipPanel(new Vector2(fStartTileX + 11.1f, fStartTileY - 281.2f), new Vector2(569.8f, 259f));
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLTCharY), false));
            cTutoTalk.SetClipPanel(new Vector2(fStartTileX + 11.1f, fStartTileY - 281.2f), new Vector2(569.8f, 259f));
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLTCharY), false));
            BM_TutorialEnd();
            break;

        case 13:
            // This lesson starts on a 392.2 x 96.2 strip at (-196.1, -222) and then widens to
            // 540.2 x 244.2 at (-270.1, -148).
            cTutoTalk.SetClipPanel(new Vector2(fStartTileX + 99.9f, fStartTileY - 444f), new Vector2(392.2f, 96.2f));
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLTCharY), false));
            cTutoTalk.SetClipPanel(new Vector2(fStartTileX + 25.9f, fStartTileY - 370f), new Vector2(540.2f, 244.2f));
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLTCharY), false));
            // Replay 0 starts with a 170.2 x 244.2 highlight. The last two lines use the near-zero
            // rectangle.
            StartCoroutine(BM_coTutorialReplay(0));
            cTutoTalk.SetClipPanel(new Vector2(fStartTileX + 99.9f, fStartTileY - 444f), new Vector2(170.2f, 244.2f));
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLTCharY), false));
            cTutoTalk.SetClipPanel(new Vector2(0f, 0f), new Vector2(0.1f, 0.1f));
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLTCharY), false));
            cTutoTalk.SetClipPanel(new Vector2(0f, 0f), new Vector2(0.1f, 0.1f));
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLTCharY), false));
            BM_TutorialEnd();
            break;

        case 14:
            // The concept time stop is raised here, as in lesson 6. All four lines share one 244.2
            // x 392.2 highlight at (-122.1, 74), and replay 0 runs from the second line on.
            m_bConceptTimeStop = true;
            cTutoTalk.SetClipPanel(new Vector2(fStartTileX + 173.9f, fStartTileY - 148f), new Vector2(244.2f, 392.2f));
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));
            StartCoroutine(BM_coTutorialReplay(0));
            cTutoTalk.SetClipPanel(new Vector2(fStartTileX + 173.9f, fStartTileY - 148f), new Vector2(244.2f, 392.2f));
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));
            BM_TutorialEnd();
            break;

        case 16:
            cTutoTalk.DisableFinger();
            // m_bPVPTimeStop is set at the start and is not cleared within this lesson.
            m_bPVPTimeStop = true;
            cTutoTalk.SetClipPanel(new Vector2(0f, 0f), new Vector2(0.1f, 0.1f));
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLTCharY), false));
            // The flag is cleared after the talk that runs alongside replay 0, and only then does
            // the finger appear.
            StartCoroutine(BM_coTutorialReplay(0));
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLTCharY), false));
            MonoSingleton<BM_cAppController>.Instance.m_bTutorialReplay = false;
            cTutoTalk.EnableFinger(new Vector2(fStartTileX + 74f, fStartTileY + 259f), true, false, false);
            cTutoTalk.SetFingerImg(0);
            // The finger sweeps between x -222 and 259 at y 481. It sits under a 666 x 111
            // highlight at (-333, 629), and DisableFinger removes it after that line.
            cTutoTalk.MoveFinger(new Vector2(fStartTileX + 74f, fStartTileY + 259f), new Vector2(fStartTileX + 555f, fStartTileY + 259f), UITweener.Style.PingPong, 1f);
            cTutoTalk.SetClipPanel(new Vector2(fStartTileX - 37f, fStartTileY + 407f), new Vector2(666f, 111f));
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));
            cTutoTalk.DisableFinger();
            cTutoTalk.SetClipPanel(new Vector2(0f, 0f), new Vector2(0.1f, 0.1f));
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));
            BM_TutorialEnd();
            break;

        case 17:
            // The body is hidden from the start, and the BoxCollider on goBgBlack's first child is
            // turned off before any talk.
            cTutoTalk._sSelectedBody.goBody.SetActive(false);
            MonoSingleton<BM_cUI_Ingame>.Instance.goBgBlack.transform.GetChild(0).GetComponent<BoxCollider>().enabled = false;
            cTutoTalk.SetClipPanel(new Vector2(0f, 0f), new Vector2(0.1f, 0.1f));
            m_bPVPTimeStop = true;
            // The highlight is collapsed and the lesson waits half a second, then shows the first
            // line.
            yield return new WaitForSeconds(0.5f);
            cTutoTalk.SetClipPanel(new Vector2(fStartTileX - 29.6f, fStartTileY + 74f), new Vector2(643.8f, 125.8f));
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));
            // A 111 x 111 highlight at (251.6, 436.6) marks the target for the final
            // BM_coTutorialAction step, which comes right after its talk.
            cTutoTalk.SetClipPanel(new Vector2(fStartTileX + 547.6f, fStartTileY + 214.6f), new Vector2(111f, 111f));
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLBCharY), false));
            cTutoTalk._sSelectedBody.goBody.SetActive(false);
            yield return StartCoroutine(BM_coTutorialAction());
            BM_TutorialEnd();
            break;

        case 19:
            bPlayGame = false;
            cTutoTalk.DisableFinger();
            m_bPVPTimeStop = true;
            // This uses absolute coordinates (-250, -490) with size 500 x 150 rather than offsets
            // from the tile anchors, and play is held off only while the line is shown.
            cTutoTalk.SetClipPanel(new Vector2(-250f, -490f), new Vector2(500f, 150f));
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLTCharY), false));
            bPlayGame = true;
            BM_TutorialEnd();
            break;

        case 20:
            cTutoTalk.DisableFinger();
            m_bPVPTimeStop = true;
            cTutoTalk.SetClipPanel(new Vector2(0f, 0f), new Vector2(0.1f, 0.1f));
            // BM_coTutorialAction is started without a yield, so it runs alongside the two talks.
            // The lesson does not wait for it to finish.
            StartCoroutine(BM_coTutorialAction());
            // bPlayGame is cleared after the action coroutine has been started. It is restored,
            // together with clearing m_bTutorialTouch, after both talks.
            bPlayGame = false;
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLTCharY), false));
            cTutoTalk._sSelectedBody.goBody.SetActive(false);
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLTCharY), false));
            MonoSingleton<BM_cAppController>.Instance.m_bTutorialTouch = false;
            bPlayGame = true;
            BM_TutorialEnd();
            break;

        case 22:
        {
            cTutoTalk.DisableFinger();
            cTutoTalk.SetClipPanel(new Vector2(0f, 0f), new Vector2(0.1f, 0.1f));
            bPlayGame = false;
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, fLTCharY), false));
            bPlayGame = true;
            BM_TutorialEnd();
            // After the tutorial ends, one attack entry is queued with account indices 1 and 0.
            // Random.Range with int arguments excludes the upper bound, so the type is 1 to 6.
            _sPvpAttInfo sPvpAttInfo = default(_sPvpAttInfo);
            sPvpAttInfo.iPvpAttAttAccIdx = 1;
            sPvpAttInfo.iPvpAttHitAccIdx = 0;
            sPvpAttInfo.iPVPAttAttType = Random.Range(1, 7);
            m_lsPvpAttInfo.Add(sPvpAttInfo);
            break;
        }
        case 23:
            cTutoTalk.DisableFinger();
            // The highlight uses absolute coordinates, 220 x 280 at (-110, 520), and the talk
            // position's y is 0 instead of either anchor.
            cTutoTalk.SetClipPanel(new Vector2(-110f, 520f), new Vector2(220f, 280f));
            bPlayGame = false;
            yield return StartCoroutine(cTutoTalk.StartTutorialTalk(MonoSingleton<BM_cAppController>.Instance.m_iTutoIdx, MonoSingleton<BM_cAppController>.Instance.m_iTutoTalkIdx++, 0, new Vector2(fLBCharX, 0f), false));
            bPlayGame = true;
            BM_TutorialEnd();
            break;
        }
    }
}
