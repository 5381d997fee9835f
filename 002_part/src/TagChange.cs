/*
 * Turns the children of this node, named tag_1 to tag_N, into a tab strip. OnEnable builds the
 * arrays and selects the first tab. A click on a different tab records it as the current
 * Qualifying_Tag_Enum value, sends OnClickTagEvent to the parent and restyles every tab. The
 * selected tab is moved left, drawn above the others and given a bright label colour; the other
 * tabs sit at x 0 with a grey sprite.
 */
using UnityEngine;

/// <summary>
/// 按钮标签切换脚本,挂在TagParent结点.
/// </summary>
public class TagChange : EventMonoBehavior
{
    /// <summary>
    /// 标签名称前缀.
    /// </summary>
    const string TAG_NAME = "tag_";
    /// <summary>
    /// 当前标签.
    /// </summary>
    private Qualifying_Tag_Enum m_curSelectTag;

    /// <summary>
    /// 标签是否被选中
    /// </summary>
    private bool[] arrTagTrue;

    /// <summary>
    /// Tab objects in child order, where index i holds tag_(i+1); that index is compared with the
    /// integer value of m_curSelectTag.
    /// </summary>
    private GameObject[] arrTagObj;

    void Start()
    {
    }
    /// <summary>
    /// 启用时加载标签
    /// </summary>
    void OnEnable()
    {
        // Every child counts as a tab, so with 3 children the names tag_1, tag_2 and tag_3 must
        // all exist.
        int count = this.transform.childCount;

        arrTagTrue = new bool[count];
        arrTagObj = new GameObject[count];

        // The selection is reset on every enable, not kept from before.
        m_curSelectTag = Qualifying_Tag_Enum.QUALIFYING_LIST;
        for (int i = 0; i < count; ++i)
        {
            arrTagObj[i] = this.transform.FindChild(TAG_NAME + (i + 1)).gameObject;

            UIEventListener.Get(arrTagObj[i]).onClick = OnTagClick;

            if (i == 0)//第一个标签要显示
            {
                arrTagTrue[i] = true;
                arrTagObj[i].GetComponentInChildren<TotemUILabel>().SetText(new TotemString(10000566));
                SetTransformPosX(arrTagObj[i].transform, -10);
                // The selected tab gets a depth equal to the tab count, which is higher than any
                // unselected depth of count - i - 1.
                SetSpriteDepth(arrTagObj[i].GetComponentInChildren<UISprite>(), count);
                SetPageLableState(arrTagObj[i].transform, arrTagTrue[i]);
            }
            else
            {
                arrTagTrue[i] = false;
                arrTagObj[i].GetComponentInChildren<TotemUILabel>().SetText(new TotemString(10000567));
                SetTransformPosX(arrTagObj[i].transform, 0);
                SetSpriteDepth(arrTagObj[i].GetComponentInChildren<UISprite>(), count - i - 1);
                SetPageLableState(arrTagObj[i].transform, arrTagTrue[i]);
            }
        }
    }

    /// <summary>
    /// 标签点击事件.
    /// </summary>
    void OnTagClick(GameObject go)
    {
        if(null != go)
        {
            // The 4 is the length of TAG_NAME, so a click on tag_3 parses to 3, and index - 1
            // gives the zero-based position 2.
            int index = int.Parse(go.name.Substring(go.name.IndexOf(TAG_NAME) + 4));
            // A click on the tab that is already selected does nothing, so the parent is only told
            // about real changes.
            if(index > 0 && index - 1 != (int)m_curSelectTag)
            {
                m_curSelectTag = (Qualifying_Tag_Enum)(index - 1);
                HLog.Log("curSelectTag = " + m_curSelectTag);
                // The parent gets the new enum value; DontRequireReceiver keeps this silent when
                // no parent script handles it.
                this.transform.parent.SendMessage("OnClickTagEvent", m_curSelectTag, SendMessageOptions.DontRequireReceiver);
                refrashTags(index-1);
            }
        }
    }
    void refrashTags(int index)
    {
        for (int i = 0; i < arrTagObj.Length; ++i)
        {
            // With 3 tabs and tab 1 selected, the depths become 2, 3 and 0 for tabs 0, 1 and 2.
            if(i == (int)m_curSelectTag)
            {
                arrTagTrue[i] = true;
                SetTransformPosX(arrTagObj[i].transform, -10);
                SetSpriteDepth(arrTagObj[i].GetComponentInChildren<UISprite>(), arrTagObj.Length);
                SetPageLableState(arrTagObj[i].transform, arrTagTrue[i]);
            }
            else
            {
                arrTagTrue[i] = false;
                SetTransformPosX(arrTagObj[i].transform, 0);
                SetSpriteDepth(arrTagObj[i].GetComponentInChildren<UISprite>(), arrTagObj.Length - i - 1);
                SetPageLableState(arrTagObj[i].transform, arrTagTrue[i]);
            }
        }
    }
    // Update is called once per frame
    void Update()
    {

    }

    void SetSpriteDepth(UISprite spr, int depth)
    {
        if (null != spr)
            spr.depth = depth;
    }

    void SetTransformPosX(Transform tran, int x)
    {
        // Only x is replaced, and y and z keep their current values.
        Vector3 pos = tran.localPosition;
        Vector3 newPos = new Vector3((float)x, pos.y, pos.z);
        tran.localPosition = newPos;
    }

    #region Inner Function


    /// <summary>
    /// 设置标签的状态
    /// </summary>
    private void SetPageLableState(Transform pageLabelTrans, bool isActive)
    {
        Color unActiveUpColor = Color.white;
        Color unActiveUVColor = Color.grey;

        if (null != pageLabelTrans)
        {
            TotemUILabel label = pageLabelTrans.FindChild("Label").GetComponent<TotemUILabel>();
            UISprite sprite = pageLabelTrans.FindChild("Sprite").GetComponent<UISprite>();

            string targetUpColorString = string.Empty;
            Color targetUVColor = Color.white;
            if (isActive)
            {
                targetUpColorString = "[ffd926]";
                targetUVColor = unActiveUpColor;
            }
            else
            {
                targetUpColorString = "[b97d25]";
                targetUVColor = unActiveUVColor;
            }

            string curLabelString = null;
            // Both colour prefixes are 8 characters long, so "[b97d25]Name" loses its first 8
            // characters and becomes "[ffd926]Name" when the tab is selected.
            if (label.GetText().Contains("[") && label.GetText().Contains("]") && label.GetText().Length > targetUpColorString.Length)
            {
                curLabelString = label.GetText().Substring(targetUpColorString.Length);
            }
            else
            {
                curLabelString = label.GetText();
            }

            label.SetText(new TotemString(targetUpColorString + curLabelString));
            // Unselected tabs get a grey sprite tint, and the selected tab gets white.
            sprite.color = targetUVColor;
        }
    }

    #endregion
}
