/*
 * Builds the face of one card from sprites in Resources and keeps its glyphs drawn in the right
 * order as the card turns. GenerateCard picks a background and per-character number sprites by the
 * card's point value. It places one small glyph per character in each of four corner anchors and
 * one large glyph per character in the center, and records their renderers. Clear destroys those
 * glyphs and empties the lists so the card can be generated again. Each frame, Update reads the
 * parent's y rotation and sets sorting orders.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardSprite : MonoBehaviour {

    /// <summary>
    /// Cloned once per glyph; each clone's SpriteRenderer is fetched and given a sprite, so the
    /// prefab needs one.
    /// </summary>
    public GameObject m_spritePrefab;

    /// <summary>
    /// Sibling named "back" under the parent, looked up in GenerateCard; until then Update leaves
    /// it alone.
    /// </summary>
    SpriteRenderer m_backRenderer;

    /// <summary>
    /// Picks the x formula in getOffsetSubTextPos. SubTextLayoutNum matches no case there and so
    /// gives a zero offset.
    /// </summary>
    enum SubTextLayout {
        LeftTop,
        RightTop,
        LeftBottom,
        RightBottom,
        SubTextLayoutNum
    }

    List<SpriteRenderer> m_subTextRendererList = new List<SpriteRenderer>();
    List<SpriteRenderer> m_mainTextRendererList = new List<SpriteRenderer>();

	// Use this for initialization
	void Start () {
        if (!m_spritePrefab) Debug.LogError("no prefab.");
    }

    /// <summary>
    /// Unity reports the y angle in the 0 to 360 range. For example, y = 180 puts the back renderer
    /// at order 2 and all glyphs at 1. y = 0 gives order 1 to the back and to the glyphs. y = 45
    /// gives the back 1 and the glyphs 2.
    /// </summary>
    void Update()
    {
        bool isReverseVertical = false;
        bool isReverseHorizontal = false;
        if (transform.parent.eulerAngles.y > 90.0f &&
            transform.parent.eulerAngles.y < 270.0f)
        {
            isReverseVertical = true;
        }
        if (transform.parent.eulerAngles.y < 0.5f ||
            transform.parent.eulerAngles.y > 359.5f)
        {
            isReverseHorizontal = true;
        }

        // 裏面テキストのソートオーダー処理
        if (m_backRenderer != null)
        {
            m_backRenderer.sortingOrder = isReverseVertical ? 2 : 1;
        }

        if (!isReverseVertical && !isReverseHorizontal)
        {
            foreach (SpriteRenderer item in m_subTextRendererList)
            {
                item.sortingOrder = 2; // 表向き処理
            }
            foreach (SpriteRenderer item in m_mainTextRendererList)
            {
                item.sortingOrder = 2; // 表向き処理
            }
        }
        else
        {
            foreach (SpriteRenderer item in m_subTextRendererList)
            {
                item.sortingOrder = 1;
            }
            foreach (SpriteRenderer item in m_mainTextRendererList)
            {
                item.sortingOrder = 1;
            }
        }
    }

    /// <summary>
    /// The lists are emptied so Update no longer sets orders on glyphs being destroyed. Destroy
    /// takes effect at the end of the frame, so childCount stays fixed in each loop and every child
    /// is reached. All five anchors must exist, or the .transform access throws.
    /// </summary>
    public void Clear()
    {
        m_subTextRendererList.Clear();
        m_mainTextRendererList.Clear();

        var lbtm = transform.FindChild("lbtm").transform;
        var ltop = transform.FindChild("ltop").transform;
        var rbtm = transform.FindChild("rbtm").transform;
        var rtop = transform.FindChild("rtop").transform;
        var center = transform.FindChild("center").transform;

        for (int i = 0; i < lbtm.childCount; i++)
        {
            var text = lbtm.GetChild(i);
            Destroy(text.gameObject);
        }
        for (int i = 0; i < ltop.childCount; i++)
        {
            var text = ltop.GetChild(i);
            Destroy(text.gameObject);
        }
        for (int i = 0; i < rbtm.childCount; i++)
        {
            var text = rbtm.GetChild(i);
            Destroy(text.gameObject);
        }
        for (int i = 0; i < rtop.childCount; i++)
        {
            var text = rtop.GetChild(i);
            Destroy(text.gameObject);
        }
        for (int i = 0; i < center.childCount; i++)
        {
            var text = center.GetChild(i);
            Destroy(text.gameObject);
        }
    }

    /// <summary>
    /// Adds glyphs without removing earlier ones, so call Clear first when reusing a card. Paths
    /// join the point value and each character. For example, card 55 (point 7) loads
    /// CardTextures/Bg/bg7 and CardTextures/MainNum/num7_5 twice.
    /// </summary>
    public void GenerateCard(int cardId)
    {
        var point = (int)Constants.GetPoint(cardId);
        char[] numList;

        // Cards 6, 9, 66 and 99 get an extra 'd' glyph with its own sprite.
        switch (cardId)
        {
            case 6:
            case 9:
            case 66:
            case 99:
                // For example, 66 becomes '6', '6', 'd': three glyphs per anchor, and the offset
                // functions see a trailing 'd'.
                numList = (cardId.ToString() + "d").ToCharArray();
                break;
            default:
                numList = cardId.ToString().ToCharArray();
                break;
        }
        
        string bgPath = "CardTextures/Bg/bg" + point;
        string iconPath = "CardTextures/Icon/icon" + point;
        List<string> subNums = new List<string>();
        List<string> mainNums = new List<string>();
        for (int i = 0; i < numList.Length; i++)
        {
            subNums.Add("CardTextures/SubNum/num" + point + "_" + numList[i]);
            mainNums.Add("CardTextures/MainNum/num" + point + "_" + numList[i]);
        }

        SpriteRenderer renderer = GetComponent<SpriteRenderer>();      

        // バックグラウンド画像読み込み
        renderer.sprite = Resources.Load<Sprite>(bgPath);

        // テキストのオブジェクトプール生成
        m_backRenderer = transform.parent.FindChild("back").GetComponent<SpriteRenderer>();

        var lbtm = transform.FindChild("lbtm").transform;
        var ltop = transform.FindChild("ltop").transform;
        var rbtm = transform.FindChild("rbtm").transform;
        var rtop = transform.FindChild("rtop").transform;
        var center = transform.FindChild("center").transform;

        // テキストに表示するornamentを生成
        for (int i = 0; i < numList.Length; i++)
        {
            // Corner glyphs go into m_subTextRendererList in the order ltop, rtop, lbtm, rbtm, one
            // per character, so a two-character card adds eight.
            var ltopText = GameObject.Instantiate(m_spritePrefab);
            // SetParent keeps the world position by default. The local position, rotation and
            // scale set below then place the glyph relative to its anchor.
            ltopText.transform.SetParent(ltop);
            ltopText.name = "ltopText" + i;
            m_subTextRendererList.Add(ltopText.GetComponent<SpriteRenderer>());
            ltopText.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(subNums[i]);
            // 表示位置調整、移動させ1行目として表示
            ltopText.transform.localPosition = getOffsetSubTextPos(i, numList, SubTextLayout.LeftTop);
            ltopText.transform.localRotation = Quaternion.identity;
            ltopText.transform.localScale = Vector3.one;
        }

        for (int i = 0; i < numList.Length; i++)
        {
            var rtopText = GameObject.Instantiate(m_spritePrefab);
            rtopText.transform.SetParent(rtop);
            rtopText.name = "rtopText" + i;
            m_subTextRendererList.Add(rtopText.GetComponent<SpriteRenderer>());
            rtopText.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(subNums[i]);
            // 表示位置調整、移動させ1行目として表示
            rtopText.transform.localPosition = getOffsetSubTextPos(i, numList, SubTextLayout.RightTop);
            rtopText.transform.localRotation = Quaternion.identity;
            rtopText.transform.localScale = Vector3.one;
        }

        for (int i = 0; i < numList.Length; i++)
        {
            var lbtmText = GameObject.Instantiate(m_spritePrefab);
            lbtmText.transform.SetParent(lbtm);
            lbtmText.name = "lbtmText" + i;
            m_subTextRendererList.Add(lbtmText.GetComponent<SpriteRenderer>());
            lbtmText.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(subNums[i]);
            // 表示位置調整、移動させ1行目として表示
            lbtmText.transform.localPosition = getOffsetSubTextPos(i, numList, SubTextLayout.LeftBottom);
            lbtmText.transform.localRotation = Quaternion.identity;
            lbtmText.transform.localScale = Vector3.one;
        }

        for (int i = 0; i < numList.Length; i++)
        {
            var rbtmText = GameObject.Instantiate(m_spritePrefab);
            rbtmText.transform.SetParent(rbtm);
            rbtmText.name = "rbtmText" + i;
            m_subTextRendererList.Add(rbtmText.GetComponent<SpriteRenderer>());
            rbtmText.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(subNums[i]);
            // 表示位置調整、移動させ1行目として表示
            rbtmText.transform.localPosition = getOffsetSubTextPos(i, numList, SubTextLayout.RightBottom);
            rbtmText.transform.localRotation = Quaternion.identity;
            rbtmText.transform.localScale = Vector3.one;
        }

        // テキストに表示するnumberを生成
        for (int i = 0; i < numList.Length; i++)
        {
            var mainText = GameObject.Instantiate(m_spritePrefab);
            mainText.transform.SetParent(center);
            mainText.name = "rbtmText" + i;
            m_mainTextRendererList.Add(mainText.GetComponent<SpriteRenderer>());
            mainText.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(mainNums[i]);
            // 表示位置調整、位置を中央に調整
            mainText.transform.localPosition = getOffsetMainTextPos(i, numList);
            mainText.transform.localRotation = Quaternion.identity;
            mainText.transform.localScale = Vector3.one;
        }
    }

    // 数値用テキストの位置補正（ここは調整を適当に）
    private Vector3 getOffsetMainTextPos(int numIndex, char[] numList)
    {
        // Only x changes. One character stays at 0, and so does any length above 3. Two plain
        // digits sit at -3 and 3. Cards 6 and 9 put the digit at -1.2 and the 'd' at 6 - 3 = 3.
        Vector3 offsetPos = Vector3.zero;

        float fontWidthRate = 6.0f; // 数字フォントの横幅 

        switch (numList.Length)
        {
            case 1: // 1桁の場合
                break;
            case 2: // 2桁の場合
                if (numList[numList.Length - 1] == 'd')
                {
                    offsetPos = new Vector3((numList[numIndex] == 'd') ? numIndex * fontWidthRate - fontWidthRate / 2.0f : numIndex * fontWidthRate - 1.2f, offsetPos.y, offsetPos.z);
                }
                else
                {
                    offsetPos = new Vector3(numIndex * fontWidthRate - 3.0f, offsetPos.y, offsetPos.z);
                }
                break;
            case 3: // 3桁の場合
                if (numList[numList.Length - 1] == 'd')
                {
                    // Cards 66 and 99 put the digits at -4 and 2 and the 'd' at 12 - 6 = 6.
                    offsetPos = new Vector3((numList[numIndex] == 'd') ? numIndex * fontWidthRate - 6.0f : numIndex * fontWidthRate - 4.0f, offsetPos.y, offsetPos.z);
                }
                else
                {
                    // For 100 to 104, index 1 uses a 5.1 step and the others a 5.4 step plus 0.3,
                    // giving x = -5.7, -0.9 and 5.1.
                    offsetPos = new Vector3((numIndex == 1) ? numIndex * (fontWidthRate - 0.9f) - fontWidthRate : numIndex * (fontWidthRate - 0.6f) - fontWidthRate + 0.3f, offsetPos.y, offsetPos.z);
                }
                break;
        }
        return offsetPos;
    }

    /// <summary>
    /// Returns an x offset inside a corner anchor, and 0 for one character. Left-top and
    /// right-bottom run rightward from 0; right-top and left-bottom are right-aligned so the last
    /// glyph ends at 0. For example, "104" there gives -11, -5.5 and 0.
    /// </summary>
    private Vector3 getOffsetSubTextPos(int numIndex, char[] numList, SubTextLayout layout)
    {
        Vector3 offsetPos = Vector3.zero;

        float fontWidthRate = 5.5f; // 数字フォントの横幅

        switch (numList.Length)
        {
            case 1: // 1桁の場合
                break;
            case 2:
            case 3: // 2, 3桁の場合
                switch (layout)
                {
                    case SubTextLayout.LeftTop:
                    case SubTextLayout.RightBottom:
                        // A 'd' steps by 4.75 instead of 5.5, so "66d" gives 0, 5.5 and 9.5.
                        offsetPos.x = (numList[numIndex] == 'd') ? numIndex * (fontWidthRate - 0.75f) : numIndex * fontWidthRate;
                        break;
                    case SubTextLayout.RightTop:
                    case SubTextLayout.LeftBottom:
                        // A trailing 'd' shifts the digits right by 2.75 and puts the 'd' at
                        // 1.375, so "6d" gives -2.75 and 1.375.
                        if (numList[numList.Length - 1] == 'd')
                        {
                            offsetPos.x = (numList[numIndex] == 'd') ? fontWidthRate / 4.0f : (numList.Length - 1 - numIndex) * -fontWidthRate + fontWidthRate / 2.0f;
                        }
                        else
                        {
                            offsetPos.x = (numList.Length - 1 - numIndex) * -fontWidthRate;
                        }
                        
                        break;
                }
                break;
        }

        return offsetPos;
    }
}
