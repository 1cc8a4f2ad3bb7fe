/*
 * Holds one weapon's configuration, built from a row of text columns in a fixed order, and adds an
 * ownership test and a text dump. The parsing constructor alone defines the column layout, so
 * adding, removing or reordering a field means changing the row format and this constructor
 * together. GameRuntimeData searches lists of these objects by id, filters them for the shop and
 * resolves the player's selected weapons to them.
 */
using System;
using System.Globalization;

public class WeaponData
{
    public int id;
    public string name;
    public bool offHand;
    public bool isBothShoot;
    public bool specialWeapon;
    public bool isComponent;
    public int hasComponent;
    public bool isMainWeapon;
    public bool isSell;
    public bool isSkillUsed;

    public float coolingTime;       // 冷却时间
    public float usedTime;
    public float usedDelayTime;
    public float duration;
    public int bulletPerShell;
    public float damage;
    public float damageMax;
    public float ammo;
    public float ammoMax;
    public float range;         // 攻击距离或扇形的半径（级别1的情况）

    public float showDistance;
    public float firingLineAngle;
    public float firingLineSpan;
    public float firingLineAmount;

    public float enhancedRange;     // 蓄力显示时的距离（级别1的情况）
    public float enhancedDamageBonus;   // 破防加成比率（级别1的情况）
    public float enhancedTime;

    public int atkType;     // 直线飞行、直线攻击、扇形攻击、炮弹飞行、炸弹、炸雷
    public float coneAngle;     // 扇形的扇角（级别1的情况）
    public float radius;
    public float frequency;
    public float frequencyMax;
    public float gravity;
    public float speed;
    public float scoreAddtion;
    public float scoreAddPreLv;
    public int specialAdditionType;
    public float specialAdditionStrength;
    public string specialAdditionDescription;

    public string damageEffect;
    public float speedY;

    public bool locked;
    public int unlockCondition;
    public int itemId;//解锁用的道具;
    public int price;
    public string picture;
    public string prefab;
    public int typeId;
    public string type;
    public string prefabUI;
    public string UIName;
    public int discount1;
    public int discount2;
    public int discount3;
    public int discount4;
    public string description;

    /// <summary>
    /// Reads gc.data strictly by position using the running index j. The row has 56 columns in the
    /// order of the assignments below, from id in column 0 to description in column 55. A shorter
    /// row fails at the first missing column, and extra columns are ignored. A malformed value
    /// throws from its Parse call, so no partly built object is returned. String columns are kept
    /// exactly as given, including empty ones.
    /// </summary>
    public WeaponData(DataConfig gc)
    {
        int j = 0;
        this.id = int.Parse(gc.data[j++]);
        this.name = gc.data[j++];
        // bool.Parse accepts True or False in any letter case and with surrounding spaces, but it
        // throws on 1 or 0.
        this.offHand = bool.Parse(gc.data[j++]);
        this.isBothShoot = bool.Parse(gc.data[j++]);
        this.specialWeapon = bool.Parse(gc.data[j++]);
        this.isComponent = bool.Parse(gc.data[j++]);
        this.hasComponent = int.Parse(gc.data[j++]);
        this.isMainWeapon = bool.Parse(gc.data[j++]);
        this.isSell = bool.Parse(gc.data[j++]);
        this.isSkillUsed = bool.Parse(gc.data[j++]);

        // float.Parse uses the invariant culture, so "0.5" is read the same whatever the
        // device locale.
        this.coolingTime = float.Parse(gc.data[j++], CultureInfo.InvariantCulture);
        this.usedTime = float.Parse(gc.data[j++], CultureInfo.InvariantCulture);
        this.usedDelayTime = float.Parse(gc.data[j++], CultureInfo.InvariantCulture);
        this.duration = float.Parse(gc.data[j++], CultureInfo.InvariantCulture);
        // Integer columns use int.Parse without an explicit culture, unlike the float columns.
        // They must be plain whole numbers such as 3; a value like 3.0 throws.
        this.bulletPerShell = int.Parse(gc.data[j++]);
        this.damage = float.Parse(gc.data[j++], CultureInfo.InvariantCulture);
        this.damageMax = float.Parse(gc.data[j++], CultureInfo.InvariantCulture);
        this.ammo = float.Parse(gc.data[j++], CultureInfo.InvariantCulture);
        this.ammoMax = float.Parse(gc.data[j++], CultureInfo.InvariantCulture);
        this.range = float.Parse(gc.data[j++], CultureInfo.InvariantCulture);

        this.showDistance = float.Parse(gc.data[j++], CultureInfo.InvariantCulture);
        this.firingLineAngle = float.Parse(gc.data[j++], CultureInfo.InvariantCulture);
        this.firingLineSpan = float.Parse(gc.data[j++], CultureInfo.InvariantCulture);
        this.firingLineAmount = float.Parse(gc.data[j++], CultureInfo.InvariantCulture);

        this.enhancedRange = float.Parse(gc.data[j++], CultureInfo.InvariantCulture);
        this.enhancedDamageBonus = float.Parse(gc.data[j++], CultureInfo.InvariantCulture);
        this.enhancedTime = float.Parse(gc.data[j++], CultureInfo.InvariantCulture);
        this.atkType = int.Parse(gc.data[j++]);
        this.coneAngle = float.Parse(gc.data[j++], CultureInfo.InvariantCulture);
        this.radius = float.Parse(gc.data[j++], CultureInfo.InvariantCulture);
        this.frequency = float.Parse(gc.data[j++], CultureInfo.InvariantCulture);
        this.frequencyMax = float.Parse(gc.data[j++], CultureInfo.InvariantCulture);
        this.gravity = float.Parse(gc.data[j++], CultureInfo.InvariantCulture);
        this.speed = float.Parse(gc.data[j++], CultureInfo.InvariantCulture);

        this.scoreAddtion = float.Parse(gc.data[j++], CultureInfo.InvariantCulture);
        this.scoreAddPreLv = float.Parse(gc.data[j++], CultureInfo.InvariantCulture);
        this.specialAdditionType = int.Parse(gc.data[j++]);
        this.specialAdditionStrength = float.Parse(gc.data[j++], CultureInfo.InvariantCulture);
        this.specialAdditionDescription = gc.data[j++];

        this.damageEffect = gc.data[j++];
        this.speedY = float.Parse(gc.data[j++], CultureInfo.InvariantCulture);

        // locked comes from column 41 and stays as read; IsHold checks the user's owned weapons
        // instead of this field.
        this.locked = bool.Parse(gc.data[j++]);
        this.unlockCondition = int.Parse(gc.data[j++]);
        this.itemId = int.Parse(gc.data[j++]);
        this.price = int.Parse(gc.data[j++]);
        this.picture = gc.data[j++];
        this.prefab = gc.data[j++];
        this.typeId = int.Parse(gc.data[j++]);
        this.type = gc.data[j++];
        this.prefabUI = gc.data[j++];
        this.UIName = gc.data[j++];
        // The four discount values come from columns 51 to 54, just before description.
        this.discount1 = int.Parse(gc.data[j++]);
        this.discount2 = int.Parse(gc.data[j++]);
        this.discount3 = int.Parse(gc.data[j++]);
        this.discount4 = int.Parse(gc.data[j++]);
        this.description = gc.data[j++];
    }

    /// <summary>
    /// Leaves every field at its default value of 0, false or null, so an instance built this way
    /// has id 0.
    /// </summary>
    public WeaponData()
    {
        
    }

    /// <summary>
    /// Looks up this id in the user's owned weapons on each call, so the answer follows the current
    /// save data.
    /// </summary>
    public bool IsHold()
    {
        return GameDataMng.UserInfo.userWeapons.ContainsKey(id);
    }

    /// <summary>
    /// Joins field values with a comma and a space and leaves a trailing separator. Numbers are
    /// formatted with the current culture, so on a locale with a decimal comma 0.5 prints as 0,5.
    /// The output is for reading, not for feeding back into the constructor.
    /// </summary>
    public override string ToString()
    {
        String content = String.Empty;
        content += this.id + ", ";
        content += this.name + ", ";
        content += this.offHand + ", ";
        content += this.isBothShoot + ", ";
        content += this.specialWeapon + ", ";
        content += this.isComponent + ", ";
        content += this.hasComponent + ", ";
        content += this.isMainWeapon + ", ";
        content += this.isSell + ",";
        content += this.isSkillUsed + ", ";

        content += this.coolingTime + ", ";
        content += this.usedTime + ", ";
        content += this.usedDelayTime + ", ";        //射击后延迟，表现动画
        content += this.duration + ", ";
        content += this.bulletPerShell + ", ";
        content += this.damage + ", ";
        content += this.damageMax + ", ";
        content += this.ammo + ", ";
        content += this.ammoMax + ", ";
        content += this.range + ", ";
        content += this.showDistance + ", ";

        content += this.enhancedRange + ", ";
        content += this.enhancedDamageBonus + ", ";
        content += this.enhancedTime + ", ";
        content += this.atkType + ", ";
        content += this.coneAngle + ", ";
        content += this.radius + ", ";
        content += this.frequency + ", ";
        content += this.frequencyMax + ", ";
        content += this.gravity + ", ";
        content += this.speed + ", ";

        content += this.scoreAddtion + ", ";
        content += this.scoreAddPreLv + ", ";
        content += this.specialAdditionType + ", ";
        content += this.specialAdditionStrength + ", ";
        content += this.specialAdditionDescription + ", ";

        content += this.damageEffect + ", ";
        content += this.speedY + ", ";

        content += this.locked + ", ";
        content += this.unlockCondition + ", ";
        content += this.itemId + ", ";
        content += this.price + ", ";
        content += this.picture + ", ";
        content += this.prefab + ", ";
        content += this.typeId + ", ";
        content += this.type + ", ";
        content += this.prefabUI + ", ";
        content += this.discount1 + ", ";
        content += this.discount2 + ", ";
        content += this.discount3 + ", ";
        content += this.discount4 + ", ";
        content += this.description + ", ";

        return content;
    }
}
