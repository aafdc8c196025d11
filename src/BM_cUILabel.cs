/*
 * Draws a short number or symbol string by giving each character its own atlas sprite, using up to
 * seven child UISprite slots, because the text comes from sprite images and not from a font. Awake
 * creates the slots and builds a map from characters to sprite names for the chosen font type.
 * Assigning strText then runs UpdateLabel. UpdateLabel may pad numeric input and group it with
 * commas, then picks and sizes a sprite for each character and hides the unused slots. Finally it
 * lays the visible slots out around the label's origin according to eAlign. cAtlas and eFontType
 * are read only inside Awake, so later changes to them do not reach the slots or the map.
 */
using UnityEngine;
using System.Collections.Generic;

//원하는 폰트 이미지 있누 UILabel을 UISprite로 만들어바림. 아 힘들었다. SpriteFont를 못씀 ㅂㄷㅂ ㄷ
public class BM_cUILabel : MonoBehaviour
{
    /// <summary>
    /// When true, a numeric text is formatted with at least two digits before grouping, so 5 shows
    /// as "05" and -3 as "-03".
    /// </summary>
    public bool bTextTypeD2;

    /// <summary>
    /// Selects which sprite-name prefix DefFontStyle uses; all four values map the same nineteen
    /// characters.
    /// </summary>
    public enum _eNumFontType { _eMOVE=0,_eSCORE , eNORMALNUM, eCONTNUM }
    public _eNumFontType eFontType;

    /// <summary>
    /// Chooses how UpdateLabel places the visible slots relative to the label's local origin.
    /// </summary>
    public enum _eAlignMode { _eCENTER=0, eLEFT, eRIGHT }
    public _eAlignMode eAlign;

    /// <summary>
    /// Only a divisor in the sizing step, where it cancels out; see the worked sizing example in
    /// UpdateLabel.
    /// </summary>
    public int iFontSize;

    /// <summary>
    /// Can end up different from what was assigned, because UpdateLabel takes it by ref and may
    /// replace it with the padded and grouped form.
    /// </summary>
    public string _strText;
    public string strText
    {
        set
        {
            _strText = value;
            // The value is stored before the layout runs. When UpdateLabel returns early for long
            // text, strText still reports the new value while the sprites keep showing the old
            // one.
            UpdateLabel(ref _strText);
        }
        get { return _strText; }
    }

    /// 보여질 폰트 담을 오브젝트배열
    public UISprite[] sprFont;

    //폰트 아틀라스 스프라이트들
    public UIAtlas cAtlas;

    /// atlas에 저장될 키를 저장할 변수
    private Dictionary<string, string> dictString;

    /// <summary>
    /// Awake runs before any strText assignment from Start or later, so the slots and the character
    /// map already exist when UpdateLabel indexes them.
    /// </summary>
    private void Awake()
    {
        CreateFontItem();
    }

    //폰트 만듦
    private void CreateFontItem()
    {
        // Seven is the hard cap on drawable characters. UpdateLabel refuses longer text and falls
        // back to ungrouped digits when grouping would exceed this length.
        sprFont = new UISprite[7];

        for (int i=0; i< sprFont.Length; i++)
        {
            GameObject _gameobj = new GameObject();
            _gameobj.name = i.ToString();
            sprFont[i] = _gameobj.AddComponent<UISprite>();
            sprFont[i].atlas = this.cAtlas;
            // Slots start with no size and inactive; UpdateLabel sizes and activates only the ones
            // the current text needs.
            sprFont[i].width = 0;
            sprFont[i].height = 0;
            // A fixed high depth for every slot, so the digits share one draw depth.
            sprFont[i].depth = 500;
            sprFont[i].gameObject.SetActive(false);
            _gameobj.transform.parent = transform;
            _gameobj.transform.localPosition = Vector3.zero;
        }

        // The map is built once here from the current eFontType, so the font type has to be chosen
        // before this component wakes.
        DefFontStyle(eFontType);
        
    }


    ///폰트 보여질 atlas이미지 이름을 맞추어 준다
    private void DefFontStyle(_eNumFontType eFontType)
    {
        string _strBasicStr = string.Empty;
        // A fresh map on each call, so calling it again would not throw on duplicate keys.
        // Characters outside the nineteen keys make the lookup in UpdateLabel throw
        // KeyNotFoundException.
        dictString = new Dictionary<string, string>();
        // The four cases differ only in the prefix string. Each maps the digits and ". : , * ~ % +
        // / -" to indices 00 through 18 in the same order.
        switch (eFontType)
        {
            case _eNumFontType.eNORMALNUM:
                _strBasicStr = "UI_SCORE_";
                // The sprite name comes from BM_cAppController.StrbString, using the prefix and a
                // two-digit index.
                dictString.Add("0", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "00"));
                dictString.Add("1", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "01"));
                dictString.Add("2", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "02"));
                dictString.Add("3", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "03"));
                dictString.Add("4", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "04"));
                dictString.Add("5", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "05"));
                dictString.Add("6", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "06"));
                dictString.Add("7", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "07"));
                dictString.Add("8", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "08"));
                dictString.Add("9", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "09"));
                dictString.Add(".", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "10"));
                dictString.Add(":", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "11"));
                dictString.Add(",", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "12"));
                dictString.Add("*", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "13"));
                dictString.Add("~", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "14"));
                dictString.Add("%", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "15"));
                dictString.Add("+", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "16"));
                dictString.Add("/", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "17"));
                dictString.Add("-", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "18"));
                break;
            case _eNumFontType.eCONTNUM:
                _strBasicStr = "NUM_HSCORE_";
                dictString.Add("0", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr,"00"));
                dictString.Add("1", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "01"));
                dictString.Add("2", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "02"));
                dictString.Add("3", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "03"));
                dictString.Add("4", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "04"));
                dictString.Add("5", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "05"));
                dictString.Add("6", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "06"));
                dictString.Add("7", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "07"));
                dictString.Add("8", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "08"));
                dictString.Add("9", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "09"));
                dictString.Add(".", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "10"));
                dictString.Add(":", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "11"));
                dictString.Add(",", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "12"));
                dictString.Add("*", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "13"));
                dictString.Add("~", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "14"));
                dictString.Add("%", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "15"));
                dictString.Add("+", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "16"));
                dictString.Add("/", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "17"));
                dictString.Add("-", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "18"));
                break;
            case _eNumFontType._eSCORE:
                _strBasicStr = "NUM__Score_0";
                dictString.Add("0", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "00"));
                dictString.Add("1", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "01"));
                dictString.Add("2", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "02"));
                dictString.Add("3", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "03"));
                dictString.Add("4", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "04"));
                dictString.Add("5", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "05"));
                dictString.Add("6", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "06"));
                dictString.Add("7", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "07"));
                dictString.Add("8", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "08"));
                dictString.Add("9", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "09"));
                dictString.Add(".", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "10"));
                dictString.Add(":", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "11"));
                dictString.Add(",", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "12"));
                dictString.Add("*", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "13"));
                dictString.Add("~", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "14"));
                dictString.Add("%", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "15"));
                dictString.Add("+", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "16"));
                dictString.Add("/", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "17"));
                dictString.Add("-", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "18"));
                break;

            case _eNumFontType._eMOVE:
                _strBasicStr = "NUM__Move_";
                dictString.Add("0", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "00"));
                dictString.Add("1", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "01"));
                dictString.Add("2", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "02"));
                dictString.Add("3", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "03"));
                dictString.Add("4", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "04"));
                dictString.Add("5", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "05"));
                dictString.Add("6", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "06"));
                dictString.Add("7", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "07"));
                dictString.Add("8", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "08"));
                dictString.Add("9", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "09"));
                dictString.Add(".", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "10"));
                dictString.Add(":", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "11"));
                dictString.Add(",", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "12"));
                dictString.Add("*", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "13"));
                dictString.Add("~", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "14"));
                dictString.Add("%", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "15"));
                dictString.Add("+", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "16"));
                dictString.Add("/", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "17"));
                dictString.Add("-", MonoSingleton<BM_cAppController>.Instance.StrbString(_strBasicStr, "18"));
                break;
        }
    }

    /// <summary>
    /// 커지는 배율 지정메소드
    /// </summary>

    public void SetScaleFont(int iStrIndex, Vector2 v2Scale)
    {
        // Scales the whole label, not a single character. The Vector2 converts to a Vector3 with a
        // z of 0.
        transform.localScale = v2Scale;
    }



    /// <summary>
    /// 라벨 갱신
    /// </summary>
    private void UpdateLabel( ref string  text)
    {
        //숫자라면 -> 사이에 ,넣어준다.
        if (text.Length > 7)
            return;
        
        
        // Reaching this point means text has at most seven characters, matching the slot count. A
        // null strText already threw NullReferenceException on text.Length above.
        int iTextNum = 0;
        if (int.TryParse(text, out iTextNum))
        {
            string _strGrouped = text;
            // Padding uses the parsed value, so input such as "007" comes out as "07". Without
            // this flag, TryParse only decides whether grouping is applied to the original string.
            if (bTextTypeD2)
                _strGrouped = string.Format("{0:00}", iTextNum);
            // Grouping in threes adds separators; a grouped string longer than the slots is not
            // used, and the number is drawn without separators.
            _strGrouped = BM_cScoreFont.BM_FormatString(_strGrouped, ",", 3);
            // Because text is passed by ref, this assignment also rewrites _strText, so strText
            // then returns the grouped form.
            if (_strGrouped.Length <= sprFont.Length)
                text = _strGrouped;
            
        }
       

        
        
        // Reused across iterations to hold each character's atlas entry and its width-to-font-size
        // ratio.
        UISpriteData atlasSprite = null;
        float _ratio = 0f;
        for (int i = 0; i < sprFont.Length; i++)
        {
            // Slots past the text's end are hidden and zeroed so that earlier, longer values leave
            // no characters behind.
            if (i > text.Length - 1)//숫자 글씨 없는 곳에 값 없게
            {
                sprFont[i].gameObject.SetActive(false);
                sprFont[i].width = 0;
                sprFont[i].height = 0;
                continue;
            }
            sprFont[i].gameObject.SetActive(true);
            // The character itself is the key, so only the nineteen mapped characters are
            // accepted.
            sprFont[i].spriteName = dictString[text[i].ToString()];
            
            // If the atlas has no sprite under this name, atlasSprite is null and the next line
            // throws NullReferenceException.
            atlasSprite = cAtlas.GetSprite(sprFont[i].spriteName);
            _ratio = (float)atlasSprite.width / (float)iFontSize;

            // iFontSize cancels out, so width equals the atlas sprite width. With a 40x60 atlas
            // sprite and iFontSize 32, the ratio is 1.25, width = round(32*1.25) = 40, and height
            // = (int)(40*60/40) = 60.
            sprFont[i].width = Mathf.RoundToInt(iFontSize * _ratio);
            sprFont[i].height = (int)(sprFont[i].width * ((float)atlasSprite.height / (float)atlasSprite.width));
            // Resets any per-character scale, so only SetScaleFont's scale on the parent affects
            // size.
            sprFont[i].transform.localScale = Vector3.one;
        }
        //폰트의 포지션 정해줌 중앙의 경우 숫자홀수일 때 따로 만들어 놓아서 예외처리함
        Vector2 v2Init = Vector2.zero;

        // Only slots below text.Length are positioned. Hidden slots keep their old positions,
        // which does not matter while they are inactive.
        switch (eAlign)
        {
            //폰트의 포지션 정해줌 - 오른족
            case _eAlignMode.eRIGHT:
                // Walks from the last character back to the first, so the last character sits at
                // the origin and the rest extend to the left.
                for (int i = text.Length - 1; i > -1; i--)
                {
                    if (text.Length == 1)
                    {
                        sprFont[i].transform.localPosition = v2Init;
                        continue;
                    }



                    // After each character, x moves left by half its width plus half its left
                    // neighbour's width. With widths 30 and 40, slot 1 is at 0 and slot 0 at
                    // -(20+15) = -35.
                    sprFont[i].transform.localPosition = v2Init;
                    //오른쪽 정렬이니까 줄이기
                    if (i > 0)
                        v2Init.x -= sprFont[i].width * 0.5f + sprFont[i - 1].width * 0.5f;
                }
                break;

            //폰트의 포지션 정해줌 - 왼족
            case _eAlignMode.eLEFT:
                // Slot 0 sits at the origin and each next slot moves right by the previous slot's
                // full width. Widths 30, 40 and 20 give x = 0, 30 and 70.
                for (int i = 0; i < text.Length; i++)
                {
                    sprFont[i].transform.localPosition = v2Init;
                    //왼쪽 정렬이니까 늘이기
                    v2Init.x += sprFont[i].width;
                }
                break;

            //폰트의 포지션 정해줌 - 가운데
            case _eAlignMode._eCENTER:
                // For empty text this is -1, the loops below do nothing, and no slot is moved.
                int m_iTextNum = text.Length - 1;
                //가운데 끝 위치 잡기 위해 총 숫자 길이를 잰다.
                for (int i = 1; i < text.Length; i++)
                {
                    // Sums the widths of every character except the first. The start is then minus
                    // half of that sum, so widths 30, 40 and 20 give a sum of 60, a start of -30,
                    // and positions -30, 0 and 40.
                    v2Init.x += sprFont[i].width;
                }

                //절반으로 셋팅
                v2Init.x /= -2;
                // An IndexOutOfRangeException inside this block is swallowed, leaving any slots
                // placed before it where they are.
                try
                {
                    // Text of two or more characters is laid out the same way whether its length
                    // is even or odd; only a single character takes a separate path.
                    if ((m_iTextNum + 1) % 2 == 0)
                    {
                        for (int i = 0; i < text.Length; i++)
                        {
                            sprFont[i].transform.localPosition = v2Init;
                            //왼쪽 정렬이니까 늘이기
                            v2Init.x += sprFont[i].width;

                        }
                    }
                    else
                    {
                        if (m_iTextNum > 0)
                        {
                            for (int i = 0; i < text.Length; i++)
                            {
                                sprFont[i].transform.localPosition = v2Init;
                                //왼쪽 정렬이니까 늘이기
                                v2Init.x += sprFont[i].width;

                            }
                        }
                        else //한자리수 숫자 예외처리 가운데 들어있는 숫자 0점 가운데 배치
                        {
                            // A single character has m_iTextNum 0, so this places slot 0 exactly
                            // at the origin.
                            sprFont[m_iTextNum / 2].transform.localPosition = Vector3.zero;
                        }

                    }
                }
                catch (System.IndexOutOfRangeException)
                {
                }
                
                break;
        }
    }
}
