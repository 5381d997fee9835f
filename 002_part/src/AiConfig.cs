using System;

/// <summary>
/// The soldier AI set-up: which state unit table and transition table the state machine uses and
/// the id of the ComplexAITemplate (strategy AI). Written as KEY = value lines: ID, STATE, TRANS,
/// CELUE.
/// </summary>
[System.Serializable]
public class AiConfig
{
    public int iID;
    public string strStateMachine = string.Empty;
    public string strTransition = string.Empty;
    public int iCeLueID;

    public AiConfig(string[] param)
    {
        Init(param);
    }

    private void Init(string[] param)
    {
        for (int i = 0; i < param.Length; i++)
        {
            string[] keypair = param[i].Split('=');
            if (keypair.Length != 2)
                continue;
            string key = keypair[0].Trim(' ', ',', '\t');
            string val = keypair[1].Trim(' ', ',', '\t');
            if (key == "ID")
                iID = Int32.Parse(val);
            else if (key == "STATE")
                strStateMachine = val;
            else if (key == "TRANS")
                strTransition = val;
            else if (key == "CELUE")
                iCeLueID = Int32.Parse(val);
        }
    }
}
