//数据类型
public class CostumeData
{
    public int id;
    public int roleID;
    public string name;
    public string spriteName;
    public bool islocked;
    public bool isAwesomeLocked;
    public int buyingType;
    public int buyingAmount;
    public string uiPrefab;
    public string gamePrefab;
    public string showName;
    public string showDescription;
    public int additionalEffectType;
    public int additionalEffectStrength;
    public int additionalSkillID;
    public string skillName;

    /// <summary>
    /// Reads sixteen columns in declaration order. The two lock flags go through bool.Parse, which
    /// accepts True or False in any letter case and throws FormatException on other text such as 1
    /// or 0.
    /// </summary>
    public CostumeData(DataConfig gc)
    {

        int cursor = 0;
        id = int.Parse(gc.data[cursor++]);
        roleID = int.Parse(gc.data[cursor++]);
        name = gc.data[cursor++];
        spriteName = gc.data[cursor++];
        islocked = bool.Parse(gc.data[cursor++]);
        isAwesomeLocked = bool.Parse(gc.data[cursor++]);
        buyingType = int.Parse(gc.data[cursor++]);
        buyingAmount = int.Parse(gc.data[cursor++]);
        uiPrefab = gc.data[cursor++];
        gamePrefab = gc.data[cursor++];
        showName = gc.data[cursor++];
        showDescription = gc.data[cursor++];
        // The effect type, strength and skill id columns must be integer text, or int.Parse throws
        // FormatException.
        additionalEffectType = int.Parse(gc.data[cursor++]);
        additionalEffectStrength = int.Parse(gc.data[cursor++]);
        additionalSkillID = int.Parse(gc.data[cursor++]);
        skillName = gc.data[cursor++];
    }

    /// <summary>
    /// Emits the same sixteen values in column order, comma-separated, with no labels and a
    /// trailing ", ", so the output lines up field by field with the source row.
    /// </summary>
    public override string ToString()
    {
        string data = string.Empty;
        data += id + ", ";
        data += roleID + ", ";
        data += name + ", ";
        data += spriteName + ", ";
        data += islocked + ", ";
        data += isAwesomeLocked + ", ";
        data += buyingType + ", ";
        data += buyingAmount + ", ";
        data += uiPrefab + ", ";
        data += gamePrefab + ", ";
        data += showName + ", ";
        data += showDescription + ", ";
        data += additionalEffectType + ", ";
        data += additionalEffectStrength + ", ";
        data += additionalSkillID + ", ";
        data += skillName + ", ";
        return data;
    }
}
