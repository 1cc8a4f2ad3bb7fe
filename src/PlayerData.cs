/*
 * Reads one character row into public fields through the DataConfig constructor, while the
 * parameterless constructor leaves every field at its default. Integers use int.Parse in the
 * current culture, but floats use the invariant culture, so decimals in the table must use a dot.
 * The private AnalyseFormula turns a "type:text|type:text" string into a dictionary returned
 * through a ref parameter.
 */
using System.Text;
using System.Collections.Generic;
using System.Globalization;
/// <summary>
/// 游戏角色数据类
/// </summary>
public class PlayerData
{
    public int id; //玩家编号
    public string name; // 角色名
    public int heart;// 生命数
    public float hp; // 血量
    public float armor; // 护甲值
    public float speed; // 水平速度
    public float jump; // 垂直速度
    public int weaponId; // 所属武器编号
    public bool locked; // 是否可用。服装表中不可用角色为true。
    public int unlockCondition;
    public int priceDiamond; //钻石解锁价格
    public int priceCoin; //金币解锁价格
  
    public string background; // 角色背景图
    public string spriteNameInGame; // 粒子名
    public string nameUI; //角色在解锁界面显示名字

    public float continueTime;  //技能持续时间
    public float timeCD;  //技能冷却时间

    public string personalDescription;//角色技能描述

    /// <summary>
    /// Reads eighteen columns in fixed order. locked must be text that bool.Parse accepts
    /// ("True"/"False"), and the floats use float.Parse with the invariant culture.
    /// </summary>
    public PlayerData(DataConfig gc)
    {
        int startIndex = 0;
        id = int.Parse(gc.data[startIndex++]);
        name = gc.data[startIndex++];
        heart = int.Parse(gc.data[startIndex++]);
        hp = float.Parse(gc.data[startIndex++], CultureInfo.InvariantCulture);
        armor = float.Parse(gc.data[startIndex++], CultureInfo.InvariantCulture);
        speed = float.Parse(gc.data[startIndex++], CultureInfo.InvariantCulture);
        jump = float.Parse(gc.data[startIndex++], CultureInfo.InvariantCulture);
        weaponId = int.Parse(gc.data[startIndex++]);
        locked = bool.Parse(gc.data[startIndex++]);
        unlockCondition = int.Parse(gc.data[startIndex++]);
        priceDiamond = int.Parse(gc.data[startIndex++]);
        priceCoin = int.Parse(gc.data[startIndex++]);
        background = gc.data[startIndex++];
        spriteNameInGame = gc.data[startIndex++];
        nameUI = gc.data[startIndex++];
        continueTime = float.Parse(gc.data[startIndex++], CultureInfo.InvariantCulture);
        timeCD = float.Parse(gc.data[startIndex++], CultureInfo.InvariantCulture);
        personalDescription = gc.data[startIndex++];
    }

    /// <summary>
    /// Leaves the strings null and the numbers and locked at their zero defaults.
    /// </summary>
    public PlayerData()
    { }

    /// <summary>
    /// 提取公式串中内容
    /// </summary>
    private void AnalyseFormula(ref Dictionary<int,string> rewardDictionary,string reward)
    {
        // Collects types and texts in two lists and pairs them by index at the end. Example:
        // "1:Gun|2:Armor" yields {1: "Gun", 2: "Armor"}, and a repeated type makes Add throw.
        List<int> returnType = new List<int>();
        List<string> returnMsg= new List<string>();
        // The ref target is replaced with a new dictionary, so the dictionary the caller passed in
        // is not changed, only swapped out.
        rewardDictionary = new Dictionary<int, string>();
        StringBuilder tmpStr = null;
        string content;
        bool hasColon = false;
        foreach (char c in reward)
        {
            switch (c)
            {
                //类型
                case ':':
                    if (tmpStr != null)
                    {
                        returnType.Add(int.Parse(content = tmpStr.ToString()));
                        tmpStr = null;
                    }
                    hasColon = true;
                    break;
                //分隔符
                case '|':
                    if (tmpStr != null)
                    {
                        content = tmpStr.ToString();
                        if (hasColon)
                        {
                            hasColon = false;
                            returnMsg.Add(content);
                            tmpStr = null;
                        }
                    }
                    break;
                //内容字符
                default:
                    if (tmpStr == null)
                        tmpStr = new StringBuilder();
                    tmpStr.Append(c);
                    break;
            }
        }
        //收尾
        if (tmpStr != null)
        {
            // The last text has no closing '|', so it is added here.
            content = tmpStr.ToString();
            if (hasColon)
            {
                returnMsg.Add(content);
              }
        }
        // Each type gets the text at the same position, in the order both appeared in the string.
        for(int i=0;i< returnType.Count; i++)
        {
            rewardDictionary.Add(returnType[i], returnMsg[i]);
        }
    }

    public override string ToString()
    {
        // background and spriteNameInGame are not included, and the floats print in the current
        // culture.
        string msg = string.Empty;
        msg += id + ", ";
        msg += name + ", ";
        msg += heart + ", ";
        msg += hp + ", ";
        msg += armor + ", ";
        msg += speed + ", ";
        msg += jump + ", ";
        msg += weaponId + ", ";
        msg += locked + ", ";
        msg += unlockCondition + ", ";
        msg += priceDiamond + ", ";
        msg += priceCoin + ", ";
        msg += nameUI + ", ";
        msg += continueTime + ", ";
        msg += timeCD + ", ";
        msg += personalDescription + ", ";
        return msg;
    }
}
