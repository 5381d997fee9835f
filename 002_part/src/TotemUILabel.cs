/*
 * Extends UILabel with null-checked text setters and a line type (none, underline or
 * strike-through) that SetLineTypeEffect reads. The setters write the inherited label text. A
 * private text property of the same name holds a separate copy, which SetLineTypeEffect fills from
 * GetText the first time it finds it null. It then walks that copy's characters, skips spaces and
 * inline colour tags, and sets up the object's LineRenderer for each remaining character.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class TotemUILabel : UILabel
{
    public enum LINE_TYPE
    {
        None,
        Underline,
        StrikeThrough,
    }

    /// <summary>
    /// Serialized so the chosen type is saved with the scene or prefab, but hidden from the default
    /// inspector; code reads and writes it through LineType.
    /// </summary>
    [SerializeField,HideInInspector]
    private LINE_TYPE line_type;
    public LINE_TYPE LineType
    {
        get{return line_type;} 
        set
        {
            if(line_type != value)
            {
                line_type = value;
            }
        }
    }


    /// <summary>
    /// Hides the inherited text member inside this class: an unqualified text here means this
    /// private copy, so the setters and GetText use base.text to reach the label itself.
    /// </summary>
    private string text
    {
        get;
        set;
    }

    /// <summary>
    /// Converts with GetSystemString before assigning; a null argument leaves the label text as it
    /// was and only logs a warning.
    /// </summary>
    public void SetText(TotemString text)
    {
        if(text != null)
            base.text = text.GetSystemString();
        else
            HLog.LogWarning("TotemUILabel SetText, param text is null !!");
    }


    public void SetText(string  text)
    {
        if(text != null)
            base.text = text;
        else
            HLog.LogWarning("TotemUILabel SetText, param text is null !!");
    }

    public string GetText()
    {
        return base.text;
    }



    /// <summary>
    /// Returns at once for None. The x scale is truncated to an int, so 2.7 becomes 2 and each
    /// character cell is 2 units wide.
    /// </summary>
    void SetLineTypeEffect()
    {
        if(line_type == LINE_TYPE.None)
            return;
        int scaleFactor = (int)transform.localScale.x;
        int fontSize = font.size;
        int width = lineWidth / scaleFactor * fontSize;
        int i = 0;
        float yAxle = relativeSize.y;
        float yAxleBase = 0;
        // Only fills the copy while it is null, so later calls reuse the first text read here
        // rather than the label's current text.
        if(text == null)
            text = GetText();
        int textLenth = text.Length;

        int rowNumber = 0;
        for (; i < textLenth; i++)
        {
            char c = text[i];
            // With encoding on, "[-]" is skipped by moving i on by 2. A six-digit colour tag such
            // as "[FF0000]" is skipped by moving on 7, but only when re-encoding the parsed colour
            // gives back the same upper-case digits. In both cases the loop's i++ steps past the
            // closing bracket.
            if (supportEncoding && c == '[' && i + 2 < textLenth)
            {
                if (text[i + 1] == '-' && text[i + 2] == ']')
                {
                    i += 2;
                    continue;
                }
                else if (i + 7 < textLenth && text[i+7] == ']')
                {
                    if (NGUITools.EncodeColor(NGUITools.ParseColor(text, i + 1)) == text.Substring(i + 1, 6).ToUpper())
                    {
                        i += 7;
                        continue;
                    }
                }
            }

            if (c == ' ')
                continue;
            

            // A newline puts both y values back to relativeSize.y and counts a row; the newline
            // character still goes on to the vertex step below.
            if (c == '\n')
            {
                yAxle = relativeSize.y;
                yAxleBase = relativeSize.y;
                rowNumber++;
            }

         
            // Each cell spans the character index times scaleFactor to one cell further, not
            // measured glyph widths: with scaleFactor 2 and i 3, x runs from 6 to 8.
            Vector3 startVertex = new Vector3 (i *  scaleFactor, yAxle, transform.localPosition.z);
            Vector3 startVertex_forSH = new Vector3 (i *  scaleFactor,  yAxleBase, transform.localPosition.z);

            Vector3 endVertex = new Vector3 ((i + 1) *  scaleFactor,  yAxle, transform.localPosition.z);
            Vector3 endVertex_forSH = new Vector3 ((i + 1) *  scaleFactor,  yAxleBase, transform.localPosition.z);

            HLog.LogError("4444 ; startVertex_forSH "+startVertex_forSH);
            HLog.LogError("4444 ; endVertex_forSH " + endVertex_forSH);


            // Expects a LineRenderer already on this object; positions are local to the transform
            // and the width is 0.01 at both ends.
            LineRenderer lineRenderer = transform.gameObject.GetComponent<LineRenderer>();
            lineRenderer.useWorldSpace = false;
            lineRenderer.SetWidth (0.01f, 0.01f);

            if(line_type == LINE_TYPE.Underline)
            {
                lineRenderer.SetPosition (0, new Vector3());
            }
            else if(line_type == LINE_TYPE.StrikeThrough)
            {
            }

        }
    }

}
