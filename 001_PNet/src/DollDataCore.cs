/*
 * Holds one character's editable data: ID, name, base part, default camera pose, a set of
 * animation slots and a list of suits. The three animation lists are parallel, with index i in
 * each describing one slot, and AnimCount keeps their lengths equal. GetCodeString writes the data
 * as C# source that calls the params constructor with arguments in the order that constructor
 * reads them, so the two must change together.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class DollDataCore 
{
	public int					m_ID;
    public bool                 m_isUsingDefaultCamera = false;

    public string               m_CharacterName = "NameCharacter";

	public DollDatePart 		m_BasePart = new DollDatePart(DollPartType.eDPT_Base);
	public List<DollDataSuit>	m_SuitsList = new List<DollDataSuit>();

    public List<string>         m_aniResList = new List<string>();
    public List<eFixedAnimName> m_FixedAnimNames = new List<eFixedAnimName>();
    /// <summary>
    /// Per-slot flag; slots loaded by the constructor start true and slots added through AnimCount
    /// start false.
    /// </summary>
    public List<bool>           UsingThisAnimation = new List<bool>();

    public Vector3              m_defaultCameraPos = Vector3.zero;
    public Vector3              m_defaultCameraRot = Vector3.zero;
    
    public DollDataCore()
    {
		
    }
    
    public DollDataCore(params object[] initObjs)
    {
		int	index = 0;

		// The ID is optional, because a leading int is read as the ID. GetCodeString writes no ID,
		// so its output starts straight at the name.
		if ( initObjs[0] is int )
			m_ID = (int)initObjs[index++];

		m_CharacterName = (string)initObjs[index++];
		m_BasePart = (DollDatePart)initObjs[index++];
        m_isUsingDefaultCamera = (bool)initObjs[index++];
        m_defaultCameraPos = (Vector3)initObjs[index++];
        m_defaultCameraRot = (Vector3)initObjs[index++];

        int anicount = (int)initObjs[index++];
        int suitcount = (int)initObjs[index++];

        // Animations follow as anicount pairs of enum value and resource string. With an ID and
        // index 8, slot 1 reads items 10 and 11.
        for (int i = 0; i < anicount; i++)
        {
            m_FixedAnimNames.Add((eFixedAnimName)(int)initObjs[i * 2 + index]);
            m_aniResList.Add((string)initObjs[i * 2 + 1 + index]);
            UsingThisAnimation.Add(true);
        }
        
        int suitIndex = anicount * 2;

        // Every item after the pairs is taken as a suit, up to the array's end.
        for ( int i = suitIndex + index ; i < initObjs.Length ; ++i )
            m_SuitsList.Add((DollDataSuit)initObjs[i]);
    }

    public int AnimCount
    {
        get { return m_aniResList.Count; }
        set
        {
            // Slot count is capped at 10. Negative values match neither branch and change nothing.
            if (value > 10)
                value = 10;

            int temp = value;

            if (temp > AnimCount)
            {
                // New slots are placeholders: an empty path, an unknown name, and not in use.
                for (int i = temp - AnimCount; i > 0; i-- )
                {
                    m_aniResList.Add(string.Empty);
                    m_FixedAnimNames.Add(eFixedAnimName.eFAN_Unknown);
                    UsingThisAnimation.Add(false);
                }
            }
            else if (temp >= 0 && temp < AnimCount)
            {
                // Shrinking drops slots from the end, so the lower slots keep their indexes.
                int count = AnimCount - temp;
                m_aniResList.RemoveRange(temp, count);
                m_FixedAnimNames.RemoveRange(temp, count);
                UsingThisAnimation.RemoveRange(temp, count);
            }
            
        }
    }
    public int UsingAnimCount
    {
        get
        {
            int count = 0;
            foreach (bool b in UsingThisAnimation)
            {
                if (b == true)
                    count++;
            }
            return count;
        }
    }
    public string GetCodeString(bool isConvert)
    {
        string str = "new DollDataCore(";
        str += "\"" + m_CharacterName + "\", ";
        str += m_BasePart.GetCodeString(isConvert) + ", ";
        str += m_isUsingDefaultCamera.ToString().ToLower() + ", ";

        // Invariant culture keeps '.' as the decimal point, so the text is valid C# under any
        // locale.
        str += "new Vector3(" + m_defaultCameraPos.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + "f," + m_defaultCameraPos.y.ToString(System.Globalization.CultureInfo.InvariantCulture) + "f," + m_defaultCameraPos.z.ToString(System.Globalization.CultureInfo.InvariantCulture) + "f), ";
        str += "new Vector3(" + m_defaultCameraRot.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + "f," + m_defaultCameraRot.y.ToString(System.Globalization.CultureInfo.InvariantCulture) + "f," + m_defaultCameraRot.z.ToString(System.Globalization.CultureInfo.InvariantCulture) + "f), ";

        str += m_FixedAnimNames.Count + ", ";
        str += m_SuitsList.Count + ", ";

        for (int i = 0; i < m_FixedAnimNames.Count; i++)
        {
            str += "eFixedAnimName." + m_FixedAnimNames[i] + ", ";
            // Only the lower-cased file name is written, not the stored path.
            str += "\"" + PathNameToResourceName(m_aniResList[i]) + "\", ";
        }

        for (int i = 0; i < m_SuitsList.Count; i++)
            str += m_SuitsList[i].GetCodeString(isConvert) + ", ";
        // Strips the trailing ", " left by the last argument.
        str = str.Substring(0, str.Length - 2);
            
        str += ") ";

        return str;
    }
	
	public DollDataSuit AddSuit()
	{
		DollDataSuit suit = new DollDataSuit();

		// IDs are gathered before the new suit is added, so it is never compared against itself.
		List<int> IDs = new List<int>();
		for( int i = 0 ; i < m_SuitsList.Count ; ++i )
			IDs.Add( m_SuitsList[i].m_ID );

		m_SuitsList.Add(suit);

		// The ID is bumped until it is unique. For example, a suit starting at 0 when 0 and 1 are
		// taken ends at 2.
		while( IDs.Contains(suit.m_ID) )
			suit.m_ID++;

		return suit;

	}

    public void RemoveSuit(int iIndex)
    {
        // Indexes past the end are ignored.
        if (iIndex < m_SuitsList.Count)
            m_SuitsList.RemoveAt(iIndex);
        
    }

    public static string PathNameToResourceName(string pathName)
    {
        string tempName = pathName;
        // For example, "Assets/Anim/Walk.anim" gives "walk". A name without '/' gives an empty
        // string.
        if (tempName.Contains("/"))
        {
            tempName = tempName.Substring(tempName.LastIndexOf('/') + 1);
            if (tempName.Contains("."))
                tempName = tempName.Substring(0, tempName.LastIndexOf('.'));
            tempName = tempName.ToLower();
        }
        else
            tempName = string.Empty;

        return tempName;
    }
}
