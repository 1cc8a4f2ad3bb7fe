/*
 * Reads a skill row of seven columns in fixed order. useWeapon goes through Boolean.Parse, so its
 * cell must read true or false, and any integer column that holds non-numeric text makes int.Parse
 * throw.
 */
using System;
/// <summary>
/// 角色技能数据
/// </summary>
public class PlayerSkillData
{
    /// <summary>
    /// 技能编号
    /// </summary>
    public int id;

    /// <summary>
    /// 技能名字
    /// </summary>
    public string name;

    /// <summary>
    /// 是否涉及武器
    /// </summary>
    public bool useWeapon;

    /// <summary>
    /// 关联武器ID
    /// </summary>
    public int weaponID;

    /// <summary>
    /// 关联武器伤害
    /// </summary>
    public int skillDamage;

    /// <summary>
    /// 展示用技能名
    /// </summary>
    public string showName;

    /// <summary>
    /// 展示用技能描述
    /// </summary>
    public string showDescription;


    public PlayerSkillData(DataConfig gc)
    {
        int startIndex = 0;
        id = int.Parse(gc.data[startIndex++]);
        name = gc.data[startIndex++];
        useWeapon = Boolean.Parse(gc.data[startIndex++]);
        weaponID = int.Parse(gc.data[startIndex++]);
        skillDamage = int.Parse(gc.data[startIndex++]);
        showName = gc.data[startIndex++];
        showDescription = gc.data[startIndex++];
    }

    public override string ToString()
    {
        // Joins all seven fields with ", ", leaving a trailing separator.
        string msg = string.Empty;

        msg += id + ", ";
        msg += name + ", ";
        msg += useWeapon + ", ";
        msg += weaponID + ", ";
        msg += skillDamage + ", ";
        msg += showName + ", ";
        msg += showDescription + ", ";

        return msg;
    }
}
