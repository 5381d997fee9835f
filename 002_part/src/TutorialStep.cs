/*
 * Holds one tutorial step's settings: the highlighted aim rectangle and its arrow direction, the
 * trainer panel's position and text, and optional picture slots. The parameterised constructor
 * fills these from one table row passed as a flat object array. The array is read in a fixed order
 * with a running index, so the row's column order and types must match exactly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum eTutorialUiAim
{
    eTUA_None,
    eTUA_Up,
    eTUA_Down,
    eTUA_Left,
    eTUA_Right
}

[Serializable]
public class TutorialStep
{
    public int Step;
    public int SmallStep;
    public int aimX;
    public int aimY;
    public int aimWidth = 100;
    public int aimHeight = 50;
    public eTutorialUiAim aimDir;
    public bool showAim = true;
    public bool showFrame = true;

    public int trainerX;
    public int trainerY;
    public int trainerID;
    public string trainerTitle= string.Empty;
    public string trainerDesp= string.Empty;
    public string trainerTip= string.Empty;
    public bool bShowNextStep = true;
    public bool bShowTrainer = true;
    public string[] m_lstPic;
    public Vector2[] m_lstPicPos;
    public Vector2[] m_lstPicSize;
    public TutorialStep() { }
    private static Dictionary<string, int> mk;
    /// <summary>
    /// Step and SmallStep are stored one lower than the table values, so a row with 1 and 1 becomes
    /// 0 and 0. A column of another type makes its cast throw, and a short array makes the indexing
    /// throw.
    /// </summary>
    public TutorialStep(params object[] initobjs)//表格，每步
    {
        int i = 0;
        trainerTitle = (string)initobjs[i++];
        Step = (int)initobjs[i++] - 1;
        SmallStep = (int)initobjs[i++] - 1;
        // Only an exact "Y" turns the frame on; any other text, including empty, turns it off.
        showFrame = ((string)initobjs[i++] == "Y") ? true : false;
        aimX = (int)initobjs[i++];
        aimY = (int)initobjs[i++];
        aimWidth = (int)initobjs[i++];
        aimHeight = (int)initobjs[i++];
        // Direction text other than the four listed values leaves aimDir at its default,
        // eTUA_None.
        switch ((string)initobjs[i++])
        {
            case "上":
                aimDir = eTutorialUiAim.eTUA_Up;
                break;
            case "下":
                aimDir = eTutorialUiAim.eTUA_Down;
                break;
            case "左":
                aimDir = eTutorialUiAim.eTUA_Left;
                break;
            case "右":
                aimDir = eTutorialUiAim.eTUA_Right;
                break;
        }
        showAim = ((string)initobjs[i++] == "Y") ? true : false;
        // Unlike showFrame and showAim, this flag stays on unless the text is exactly "N";
        // bShowNextStep below follows the same rule.
        bShowTrainer = ((string)initobjs[i++] == "N")?false:true;
        trainerX = (int)initobjs[i++];
        trainerY = (int)initobjs[i++];
        trainerID = (int)initobjs[i++];
        trainerDesp = (string)initobjs[i++];
        trainerTip= (string)initobjs[i++];
        bShowNextStep = ((string)initobjs[i++] == "N") ? false : true;
        // Picture data is read only when at least two values remain after the fixed columns, and
        // it then consumes 20 more values: name, x, y, width and height for each of four slots.
        if (i + 1 < initobjs.Length)
        {
            this.m_lstPic = new string[4];
            this.m_lstPicPos = new Vector2[4];
            this.m_lstPicSize = new Vector2[4];
            for (int j = 0; j < 4; j++)
            {
                this.m_lstPic[j] = (string)initobjs[i++];
                this.m_lstPicPos[j].x = (int)initobjs[i++];
                this.m_lstPicPos[j].y = (int)initobjs[i++];
                this.m_lstPicSize[j].x = (int)initobjs[i++];
                this.m_lstPicSize[j].y = (int)initobjs[i++];
            }
        }    
    }
}
