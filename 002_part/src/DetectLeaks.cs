/*
 * Shows timestamped debug lines on screen and dumps lists of loaded objects to text files.
 * AddString collects lines that OnGUI draws each frame. The private list methods gather every
 * loaded Texture or GameObject, sort them by name and append the names to a numbered file through
 * SaveToFile.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

//资源引用检测
public class DetectLeaks : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it is null before then.
    /// </summary>
    public static DetectLeaks Instance = null;

    List<string> _show = new List<string>();

    void Start()
    {
        Instance = this;
    }

    public void AddString(string _str)
    {
        // Keeps the on-screen list short: once it holds more than 40 lines, i.e. 41, it is emptied
        // before the new line is added. A null string adds nothing but can still trigger that
        // clearing. The stamp uses hh, a 12-hour clock.
        if (_show.Count > 40)
        {
            _show.Clear();
        }

        if (_str != null)
        {
            DateTime _t = DateTime.Now;
            string _str1 = string.Format("{0},time:{1:hh}:{1:mm}:{1:ss}.{1:ff}", _str, _t);
            _show.Add(_str1);
        }
    }

    public void AddString(string _str, bool refresh)
    {
        if (refresh)
        {
            _show.Clear();
        }
        AddString(_str);
    }

    void Update()
    {
    }

    //把这个放到需要关心泄露的地方，例如战斗loading之前调用一次，战斗开始后调用一次,战斗后调用一次
    void OnGUI()
    {
        foreach (string _str in _show)
        {
            GUILayout.Label(_str);
        }
    }

    public void Init()
    {
    }

    void ListLoadedTextures()
    {
        // FindObjectsOfTypeAll also returns loaded objects that are not in any scene.
        var gos = Resources.FindObjectsOfTypeAll(typeof(Texture));
        Array.Sort(gos, (s1, s2) => s1.name.CompareTo(s2.name));
        SaveToFile(gos);
    }

    void ListLoadedGameObjects()
    {
        var gos = Resources.FindObjectsOfTypeAll(typeof(GameObject));
        Array.Sort(gos, (s1, s2) => s1.name.CompareTo(s2.name));
        SaveToFile(gos);
    }

    static int _step = 0;
    /// <summary>
    /// Writes to test&lt;step&gt;.txt in the working directory. The step counter is static and
    /// advances even after an error, so successive dumps go to test0.txt, test1.txt and so on.
    /// </summary>
    void SaveToFile(UnityEngine.Object[] gos)
    {
        string _filepath = string.Format("test{0}.txt", _step);
        try
        {
            FileStream _fs = File.Open(_filepath, FileMode.OpenOrCreate);
            using (_fs)
            {

                StreamWriter _w = new StreamWriter(_fs);
                // Seeking to the end makes the OpenOrCreate stream append to an existing file
                // rather than overwrite its start.
                _w.BaseStream.Seek(0, SeekOrigin.End);
                string _str = string.Format("Total GameObject Count:" + gos.Length);
                Debug.LogError(_str);
                for (int i = 0; i < gos.Length; i++)
                {
                    if (gos[i].name != null)
                    {
                        _w.WriteLine(gos[i].name);
                    }
                }
			
                _w.Flush();
                _w.Close();
            }

            _fs.Close();
        }
        
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }

        _step++;
    }

    /// <summary>
    /// Appends one line to pathName plus ".txt"; errors are logged, not thrown.
    /// </summary>
    public void SaveToFile(string pathName,string content)
    {
        string _filepath = string.Format("{0}.txt", pathName);
        try
        {
            FileStream _fs = File.Open(_filepath, FileMode.OpenOrCreate);
            using (_fs)
            {

                StreamWriter _w = new StreamWriter(_fs);
                _w.BaseStream.Seek(0, SeekOrigin.End);
                HLog.LogError(" _filepath "+ _filepath+"    content : "+ content);
                _w.WriteLine(content);
                _w.Flush();
                _w.Close();
            }

            _fs.Close();
        }

        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }
    }
}
