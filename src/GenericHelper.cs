/*
 * Static helpers for Unity hierarchies and data files. Most methods search the whole hierarchy
 * under a root with GetComponentsInChildren, whose result includes the root itself. They either
 * return the first Transform whose name matches exactly or contains a substring, or they collect
 * every such match. A null root gives null; no match gives null for single results and an empty
 * array for plural ones. Other methods set a layer across a hierarchy, get or add a component, and
 * read data: ReadCSV and ReadText load TextAssets from Resources, and ReadGc reads a binary file
 * from disk; the methods share no state.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using UnityEngine.UI;


public class GenericHelper
{
    /// <summary>
    /// Returns the first Transform, in the order GetComponentsInChildren gives, whose name equals
    /// childname exactly. Because the root is in that array, a root with that name is returned
    /// itself. With includeInactive false, inactive objects are skipped.
    /// </summary>
    public static GameObject FindChildByName(GameObject go, string childname, bool includeInactive = true)
    {
        if (go == null)
        {
            return null;
        }
        Transform[] ts = go.transform.GetComponentsInChildren<Transform>(includeInactive);
        foreach (Transform t in ts)
        {
            if (t.name == childname)
            {
                return t.gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// Same search as FindChildByName, but it keeps every exact match, so all objects sharing the
    /// name appear.
    /// </summary>
    public static GameObject[] FindChildrenByName(GameObject go, string childname, bool includeInactive = true)
    {
        if (go == null)
        {
            return null;
        }
        List<GameObject> result = new List<GameObject>();

        Transform[] ts = go.transform.GetComponentsInChildren<Transform>(includeInactive);
        foreach (Transform t in ts)
        {
            if (t.name == childname)
            {
                result.Add(t.gameObject);
            }
        }
        return result.ToArray();
    }

    /// <summary>
    /// Transform overload of the exact-name search; it returns the matching Transform instead of
    /// its GameObject.
    /// </summary>
    public static Transform FindChildByName(Transform tf, string childName, bool includeInactive = true)
    {
        if (tf == null)
        {
            return null;
        }
        Transform[] ts = tf.GetComponentsInChildren<Transform>(includeInactive);
        foreach (Transform t in ts)
        {
            if (t.name == childName)
            {
                return t;
            }
        }
        return null;
    }

    public static Transform[] FindChildrenByName(Transform tf, string childname, bool includeInactive = true)
    {
        if (tf == null)
        {
            return null;
        }
        List<Transform> result = new List<Transform>();
        Transform[] ts = tf.GetComponentsInChildren<Transform>(includeInactive);
        foreach (Transform t in ts)
        {
            if (t.name == childname)
            {
                result.Add(t);
            }
        }
        return result.ToArray();
    }

    /// <summary>
    /// Matches with string.Contains, which is case-sensitive: part "Btn" matches "CloseBtn" and
    /// "Btn_Ok", and whichever comes first in hierarchy order wins. An empty childPartName matches
    /// every name, so the root itself is returned.
    /// </summary>
    public static GameObject FindChildByPartName(GameObject go, string childPartName, bool includeInactive = true)
    {
        if (go == null)
        {
            return null;
        }
        Transform[] ts = go.transform.GetComponentsInChildren<Transform>(includeInactive);
        foreach (Transform t in ts)
        {
            if (t.name.Contains(childPartName))
            {
                return t.gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// On a Transform, go.transform is the same Transform, so the search starts at go.
    /// </summary>
    public static Transform FindChildByPartName(Transform go, string childPartName,bool includeInactive = true)
    {
        if (go == null)
        {
            return null;
        }
        Transform[] ts = go.transform.GetComponentsInChildren<Transform>(includeInactive);
        foreach (Transform t in ts)
        {
            if (t.name.Contains(childPartName))
            {
                return t;
            }
        }
        return null;
    }

    public static GameObject FindChildInParentByPartName(GameObject parent, string childPartName, bool includeInactive = true)
    {
        if (parent == null)
        {
            return null;
        }
        Transform[] ts = parent.transform.GetComponentsInChildren<Transform>(includeInactive);
        foreach (Transform t in ts)
        {
            // The whole subtree is scanned, but only direct children of parent can match; the root
            // never matches, since its parent is not itself.
            if (t.name.Contains(childPartName) && t.parent == parent.transform)
            {
                return t.gameObject;
            }
        }
        return null;
    }

    public static GameObject FindChildByPartName(GameObject go, string childPartName, string removalPartName, bool includeInactive = true)
    {
        if (go == null)
        {
            return null;
        }
        Transform[] ts = go.transform.GetComponentsInChildren<Transform>(includeInactive);
        foreach (Transform t in ts)
        {
            // Returns the first name containing childPartName but not removalPartName: with "Icon"
            // and "Bg", "IconBg" is skipped and "IconMain" is returned.
            if (t.name.Contains(childPartName) && !t.name.Contains(removalPartName))
            {
                return t.gameObject;
            }
        }
        return null;
    }

    public static Transform[] FindChildrenByPartName(Transform tf, string childPartName, bool includeInactive = true)
    {
        if (tf == null)
        {
            return null;
        }
        Transform[] ts = tf.GetComponentsInChildren<Transform>(includeInactive);
        List<Transform> result = new List<Transform>();
        int count = 0;
        foreach (Transform t in ts)
        {
            if (t.name.Contains(childPartName))
            {
                result.Add(t);
                count++;
            }
        }
        return result.ToArray();
    }

    public static GameObject[] FindChildrenByPartName(GameObject go, string childPartName, bool includeInactive = true)
    {
        if (go == null)
        {
            return null;
        }
        // GameObject.GetComponentsInChildren returns the same Transforms as calling it through
        // go.transform.
        Transform[] ts = go.GetComponentsInChildren<Transform>(includeInactive);
        List<GameObject> result = new List<GameObject>();
        int count = 0;
        foreach (Transform t in ts)
        {
            if (t.name.Contains(childPartName))
            {
                result.Add(t.gameObject);
                count++;
            }
        }
        return result.ToArray();
    }

    public static Transform[] FindChildrenInSameParentByPartName(Transform parentTF, string childPartName, bool includeInactive = true)
    {
        if (parentTF == null)
        {
            return null;
        }
        Transform[] ts = parentTF.GetComponentsInChildren<Transform>(includeInactive);
        List<Transform> result = new List<Transform>();
        foreach (Transform t in ts)
        {
            // Only direct children of parentTF are kept, so deeper matches and parentTF itself are
            // left out.
            if (t.name.Contains(childPartName) && t.parent == parentTF)
            {
                result.Add(t);
            }
        }
        return result.ToArray();
    }

    public static T FindChildWidgetByName<T>(GameObject parent, string name, bool includeInactive = true) where T : Component
    {
        // Only the first exact-name match is checked, so null comes back if that object lacks a T,
        // even when a later object with the same name has one.
        GameObject childGO = FindChildByName(parent, name, includeInactive);
        if (childGO != null)
        {
            return childGO.GetComponent<T>();
        }
        return null;
    }

    public static void SetLayer(GameObject root, string layername)
    {
        // The root is set directly because the descendant lookup below uses the default
        // includeInactive of false, which skips inactive objects; inactive children keep their old
        // layer.
        root.layer = LayerMask.NameToLayer(layername);
        Transform[] childs = root.transform.GetComponentsInChildren<Transform>();
        foreach (Transform child in childs)
        {
            child.gameObject.layer = LayerMask.NameToLayer(layername);
        }

    }

    /// <summary>
    /// Parses a CSV TextAsset into rows of fields, one row per line, so a quoted field cannot span
    /// lines. Reading stops at the first empty line or at the end of the text. The line
    /// a,"b,c","d""e" gives the fields a, b,c and d"e.
    /// </summary>
    public static List<List<string>> ReadCSV(string filename)
    {
        List<List<string>> result = new List<List<string>>(); 
        // textasset.text is read with no check, so the asset must exist in a Resources folder;
        // filename is the Resources path without an extension.
        TextAsset textasset = Resources.Load<TextAsset>(filename);
        StringReader tr = new StringReader(textasset.text);
        string line = tr.ReadLine();
        while (!string.IsNullOrEmpty(line))
        {
            string remainder = line;

            List<string> rowitem = new List<string>();
            result.Add(rowitem);

            while (remainder.Length != 0)
            {
                if (remainder.StartsWith("\""))
                {
                    // lastCommaIndex holds the index of the last quote that was not a closing
                    // quote, meaning the first quote of a doubled pair. The check i -
                    // lastCommaIndex > 1 then skips the second quote of that pair.
                    int lastCommaIndex = -1;
                    bool closed = false;

                    for (int i = 1; i < remainder.Length; i++)
                    {
                        // Trace for "a""b": at i=2 the next char is a quote, so lastCommaIndex
                        // becomes 2; i=3 is skipped as the pair's second quote. At i=5 the quote
                        // ends the line, so the word is a""b, which becomes a"b.
                        if (remainder[i] == '\"' && i - lastCommaIndex > 1)
                        {
                            if (i + 1 >= remainder.Length || remainder[i + 1] == ',')
                            {
                                string word = remainder.Substring(1, i - 1);
                                word = word.Replace("\"\"", "\"");
                                rowitem.Add(word);
                                // The closing quote and the comma after it are removed, so the
                                // next pass starts on the next field. For "x",y this gives x, then
                                // y; a comma that ends the line adds a final empty field.
                                remainder = remainder.Remove(0, i + 1);
                                if (remainder.Length != 0)
                                {
                                    remainder = remainder.Remove(0, 1);
                                    if (remainder.Length == 0)
                                        rowitem.Add("");
                                }
                                closed = true;
                                break;
                            }
                            else
                                lastCommaIndex = i;
                        }
                    }
                    // Without a closing quote, everything after the opening quote becomes the
                    // row's last field, with doubled quotes unescaped and its commas kept.
                    if (!closed)
                    {
                        rowitem.Add(remainder.Substring(1).Replace("\"\"", "\""));
                        break;
                    }
                }
                else
                {
                    // An unquoted field runs to the next comma or the end of the line, and quotes
                    // inside it stay literal. The line a,b, yields a, b and a final empty field.
                    int commaindex = remainder.IndexOf(',');
                    if (commaindex < 0)
                        commaindex = remainder.Length;
                    string word = remainder.Substring(0, commaindex);
                    rowitem.Add(word);
                    if (commaindex != remainder.Length)
                    {
                        remainder = remainder.Remove(0, commaindex+1);
                        if (remainder.Length == 0)
                            rowitem.Add("");
                    }
                    else
                        break;
                }
            }
            line = tr.ReadLine();
        }
        return result;
    }

    /// <summary>
    /// Groups the TextAsset's lines by length: result[n-1] holds the lowercased lines that are n
    /// characters long. Like ReadCSV, it stops at the first empty line.
    /// </summary>
    public static List<List<string>> ReadText(string  filename)
    {
        List<List<string>> result = new List<List<string>>();
        TextAsset textasset =  Resources.Load<TextAsset>(filename);
        StringReader tr = new StringReader(textasset.text);
        string line = tr.ReadLine();
        int length = 0;
        while (!string.IsNullOrEmpty(line))
        {
            // When a longer line appears, empty lists are added until index line.Length-1 exists.
            // "Cat" creates indexes 0 to 2 and stores "cat" at 2, then "Horse" adds 3 and 4 and
            // stores "horse" at 4. Lengths never seen keep empty lists.
            if (line.Length > length)
            {
                for (int i = length; i < line.Length; i++)
                {
                    result.Insert(i, new List<string>());
                }
                length = line.Length;
            }
            line = line.ToLower();
            result[line.Length - 1].Add(line);
            line = tr.ReadLine();
        }
        return result;
    }

    /// <summary>
    /// Reads an Int32 record count, then for each record an Int32 string count followed by that
    /// many strings in BinaryReader's length-prefixed format. Returns null when the file is absent;
    /// a file shorter than its counts raises EndOfStreamException.
    /// </summary>
    public static List<DataConfig> ReadGc(string filename)
    {
        // filename is used as a file system path as it stands, not as a Resources path.
        string path = filename;
        if (File.Exists(path))
        {
	        using (BinaryReader bootstrap = new BinaryReader(File.OpenRead(path)))
	        {
	            int length = bootstrap.ReadInt32();
	            List<DataConfig> data = new List<DataConfig>(length);
	            for(int i=0;i<length;i++)
	            {
	                DataConfig _data = new DataConfig();
	                int row = bootstrap.ReadInt32();
	                _data.data = new List<string>(row);
	                for(int j=0;j<row;j++)
	                {
	                    _data.data.Add(bootstrap.ReadString());
	                }
	                data.Add(_data);
	            }
	            return data;
	        }
        }
        return null;
    }

    /// <summary>
    /// Walks from obj itself up through its parents and returns the first object whose name
    /// contains name, so obj is returned when its own name matches.
    /// </summary>
    public static GameObject GetParentByName(GameObject obj,string name)
    {
        for(Transform t=obj.transform;t!=null;t=t.parent)
        {
            if(t.name.Contains(name))
            {
                return t.gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the T already on obj, or adds one when GetComponent gives null. The return type is
    /// Component, so a cast is needed to use members of T.
    /// </summary>
    public static Component GetComponent<T>(GameObject obj) where T: Component
    {
        T result;
        if (null == (result = obj.GetComponent<T>()))
        {
            result = obj.AddComponent<T>();
        }
        return result;

    }

	public static void IpadScale(GameObject anchor,bool guide=false)
    {
    }

    public static void IpadMove(GameObject moveObj, Vector3 vec3)
    {
    }
    
}
