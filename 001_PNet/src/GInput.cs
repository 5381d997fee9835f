/*
 * Wraps Unity's mouse and key queries in a lazily created singleton that can suppress them: while
 * SkipMouseEvent or SkipKeyboardEvent is set, the matching queries return false instead of asking
 * Input.
 */
using UnityEngine;


public class GInput
{
	#region Singleton
	/// <summary>
	/// The constructor stores itself as the instance, which is how Instance creates one on first
	/// use. Because it is protected, a subclass that is constructed becomes the instance.
	/// </summary>
	protected GInput ()
	{
		m_instance = this;
        SkipMouseEvent = false;
        m_SkipKeyboardEvent = false;
	}

	static private GInput m_instance = null;

	static public GInput Instance
	{
		get
		{
			if ( m_instance == null )
				new GInput();
			return m_instance;
		}
	}
	#endregion
    bool m_SkipMouseEvent;
    bool m_SkipKeyboardEvent;

    public bool SkipKeyboardEvent
    {
        get
        {
            return m_SkipKeyboardEvent;
        }
        set
        {
            if (m_SkipKeyboardEvent != value)
            {
                m_SkipKeyboardEvent = value;
            }
        }
    }

    public bool SkipMouseEvent
    {
        get
        {
            return m_SkipMouseEvent;
        }
        set
        {
            if (m_SkipMouseEvent != value)
            {
                m_SkipMouseEvent = value;
            }
        }
    }

    public bool GetMouseButtonUp( int iButton )
    {
        // While suppressed, buttons read as neither pressed, held nor released, so callers see no
        // input until the flag clears.
        if (SkipMouseEvent)
        {
            return false;
        }
        return Input.GetMouseButtonUp( iButton );
    }

    public bool GetMouseButtonDown( int iButton )
    {
        if (SkipMouseEvent)
        {
            return false;
        }
        return Input.GetMouseButtonDown( iButton );
    }

    public bool GetMouseButton( int iButton )
    {
        if (SkipMouseEvent)
        {
            return false;
        }
        return Input.GetMouseButton(iButton);
    }

    public bool GetKeyUp(KeyCode code)
    {
        if (SkipKeyboardEvent)
        {
            return false;
        }
        return Input.GetKeyUp(code);
    }

    public bool GetKeyDown(KeyCode code)
    {
        if (SkipKeyboardEvent)
        {
            return false;
        }
        return Input.GetKeyDown(code);
    }

    public bool GetKey(KeyCode code)
    {
        if (SkipKeyboardEvent)
        {
            return false;
        }
        return Input.GetKey(code);
    }
}
