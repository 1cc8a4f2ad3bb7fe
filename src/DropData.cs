/*
 * Holds one drop item parsed by position from a DataConfig row and renders it as a labeled debug
 * line.
 */
using System.Globalization;

public class DropData
{
    public int id;
    public string name;
    public string condition;
    public float buff;
    public float info;
    public int flag;
    public float duration;
    public float dehp;
    public float displayDistance;
    public string prefab;
    public string picture;
    public string uiIcon;

    /// <summary>
    /// Reads twelve columns in declaration order, with float columns parsed in the invariant
    /// culture. The last read leaves cursor unchanged because no column follows it.
    /// </summary>
    public DropData(DataConfig gc)
    {
        int cursor = 0;
        id = int.Parse(gc.data[cursor++]);
        name = gc.data[cursor++];
        condition = gc.data[cursor++];

        buff = float.Parse(gc.data[cursor++], CultureInfo.InvariantCulture);
        info = float.Parse(gc.data[cursor++], CultureInfo.InvariantCulture);
        flag = int.Parse(gc.data[cursor++]);
        duration = float.Parse(gc.data[cursor++], CultureInfo.InvariantCulture);
        dehp = float.Parse(gc.data[cursor++], CultureInfo.InvariantCulture);
        displayDistance = float.Parse(gc.data[cursor++], CultureInfo.InvariantCulture);
        prefab = gc.data[cursor++];
        picture = gc.data[cursor++];
        uiIcon = gc.data[cursor];
    }

    public DropData()
    {
    }


    /// <summary>
    /// Labels displayDistance as "distance" in the output and leaves picture out.
    /// </summary>
    public override string ToString()
    {
        string data = string.Empty;
        data += "id = " + id + ", ";
        data += "name = " + name + ", ";
        data += "condition = " + condition + ", ";
        data += "buff = " + buff + ", ";
        data += "info = " + info + ", ";
        data += "flag = " + flag + ", ";
        data += "duration = " + duration + ", ";
        data += "dehp = " + dehp + ", ";
        data += "distance = " + displayDistance + ", ";
        data += "prefab = " + prefab + ", ";
        data += "uiIcon = " + uiIcon;
        return data;
    }

}
