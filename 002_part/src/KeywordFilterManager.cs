/*
 * Masks configured bad words in text and checks text for them or for listed punctuation and
 * whitespace characters. A single instance is created on first access and loads the word list from
 * GameConf. The list is stored as a dictionary of lowercased words plus two 65535-bit tables, one
 * marking characters that can start a word and one marking characters found in any word. The
 * scanners use these tables to skip text cheaply before looking up substrings. Matching ignores
 * case, and at each position the shortest listed word that matches wins.
 */
using System;
using System.Collections;
using System.Collections.Generic;


public class KeywordFilterManager
{
    // singletone ---------------------------
    private KeywordFilterManager()
    {
        // The instance is stored before the tables are filled. Every lookup depends on InitHash
        // having run, which the Instance getter ensures by constructing here.
        m_Instance = this;
        InitHash (GameConf.Conf2Instance.m_ConfMinGanCiTemplateClass.badwords);
    }

    private static KeywordFilterManager m_Instance = null;

    public static KeywordFilterManager Instance
    {
        get {                            
            if (m_Instance == null) {
                new KeywordFilterManager();//如果此单件还没有被实例化，就执行私有构造函数实例化它
            }
            return m_Instance;
        }
    }
    
    // ----------------------------
    
    
    public string Filter(string keywords)
	{
		keywords = BadwordInKeywords (keywords);
		return keywords; 
	}    
    
    /// <summary>
    /// Length of the longest listed word; it caps how far each scan looks ahead from one position.
    /// </summary>
    private int maxLength;
    private Dictionary<string, object> hash = new Dictionary<string, object> ();
    private BitArray firstCharCheck = new BitArray (65535);
    private BitArray allCharCheck = new BitArray (65535);

    private string InvaliedChats = "\\　 !.,~@#$%^&*()_+=-/<>\":';-=、】 【‘；、。~！@#￥%……&*（）——+】｛|“：？｝《》、－＝＼】【‘；、。，～！＠＃￥％……＆×（）——＋｜】｛“：？｝《》\n\r";
    BitArray InvaliedChatsArray = new BitArray (65535);
	
	/// <summary>
	/// Each word is lowercased, and duplicates are skipped, so a word that differs only in case
	/// from an earlier one adds nothing. Each accepted word marks its first character and all of
	/// its characters in the bit tables.
	/// </summary>
	private void InitHash (string[] badwords)
	{
		foreach(string w in badwords)
		{
			string s = w.ToLower ();
			if (!(hash.ContainsKey (s)))
			{
				hash.Add (s, null);
				maxLength = Math.Max(maxLength, s.Length);
				firstCharCheck [(int)s[0]] = true;
				foreach(char c in s)
				{
					allCharCheck [(int)c] = true;
				}
			}
		}
        for (int i = 0; i < InvaliedChats.Length; ++i)
        {
            InvaliedChatsArray[InvaliedChats[i]] = true;
        }
	}
	
	// Is text1 valid string, return True if valid
	public bool IsValidString(string text1)
	{
		string text = text1.ToLower ();
		for (int i = 0; i < text.Length; i++)
		{
			// A position whose character starts no word is moved forward to the next character
			// that does, or to the last character.
			if (!firstCharCheck [(int)text [i]])
			{
				while (i < text.Length-1 && !firstCharCheck [(int)text [++i]])
				{
				}
			}
			// Tries substrings of growing length from i, and stops early at a character that
			// appears in no word.
			for (int j = 1; j <= Math.Min(maxLength, text.Length - i); j++)
			{
                if (!allCharCheck[(int)text[i + j - 1]])
                    break;
				string word = text.Substring (i, j);
				if (hash.ContainsKey (word))
					return false;
			}
		}
		return true;
	}
    public bool HasValidChar(string text)
    {
        for (int i = 0; i < text.Length; ++i)
        {
            char ch = text[i];
            if (InvaliedChatsArray[ch])
                return false;
        }
      
        return true; 
    }
	
	// replace bad words in text1 with *
	public string BadwordInKeywords(string text1)
	{
		string text = text1.ToLower ();
		for (int i = 0; i < text.Length; i++)
		{
			if (!firstCharCheck [(int)text [i]])
			{
				while (i < text.Length-1 && !firstCharCheck [(int)text [++i]])
				{
				}
			}
			for (int j = 1; j <= Math.Min(maxLength, text.Length - i); j++)
			{
				if (!allCharCheck [(int)text [i + j - 1]])
					break;
				string word1 = text.Substring (i, j);
				string word = text1.Substring (i, j);
				if (hash.ContainsKey (word1))
				{
					int length = word1.Length;
					string replaceWord = "*";
					for(int k=1; k<length; k++)
					{
						replaceWord += "*";
					}
					// The lowercase copy and the original are edited the same way, so their
					// indexes stay aligned; for example, with the word "abc", "xAbCy" becomes
					// "x***y".
					text = text.Remove (i, j).Insert (i, replaceWord);
					text1 = text1.Remove (i, j).Insert (i, replaceWord);
					// Moves i to the last masked character, so the loop's increment resumes right
					// after the mask.
					i = i + j-1;
					break;
				}
			}
		}
		return text1;
	}
}
