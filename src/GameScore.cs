/// <summary>
/// Score, money and health of the current run, the bonuses it earns, and the effects of the equipped
/// decorations and skate. Bonuses are fractions (0.2 = +20%).
/// </summary>
public static class GameScore
{
    public static int Score;
    public static int Gold;
    public static int Money;
    public static int Kills;
    public static int Destructions;
    public static int HpAmountMax;

    public static float Hp;
    public static float HpMax;
    public static float Mileage;
    public static float GameTime;
    public static float vehicleArmor;
    public static float vehicleArmorMax;

    public static float FashionBonusToScore;
    public static float FashionBonusToGold;
    public static float RoleBunusToScore;
    public static float DecorationBonusToScore;
    public static float DecorationBonusToGold;
    public static float TolledItemBonusToScore;
    public static float TolledItemBonusToGold;
    public static float WeaponSpecialBonusToGold;

    // The costume's strength comes from the table as a whole percentage.
    public static float ScoreBonus
    {
        get { return FashionBonusToScore * 0.01f + RoleBunusToScore + DecorationBonusToScore + TolledItemBonusToScore; }
    }

    public static float GoldBonus
    {
        get { return FashionBonusToGold * 0.01f + DecorationBonusToGold + TolledItemBonusToGold + WeaponSpecialBonusToGold; }
    }

    public static int totalScore
    {
        get { return (int)(Score * (1 + ScoreBonus)); }
    }

    public static int totalGold
    {
        get { return (int)(Gold * (1 + GoldBonus)); }
    }

    /// <summary>
    /// Whether an equipped decoration has the effect with this id.
    /// </summary>
    public static bool isContainsKey(int id)
    {
        float value;
        return GetDecoration(id, out value);
    }

    /// <summary>
    /// The sum of the effect with this id over the equipped decorations, 0 if none has it.
    /// </summary>
    public static float GetDecorationValue(int id)
    {
        float value;
        GetDecoration(id, out value);
        return value;
    }

    /// <summary>
    /// Reads the equipped decorations: each adds its two upgrade attributes and, at max level, its
    /// max-level effect.
    /// </summary>
    private static bool GetDecoration(int id, out float value)
    {
        value = 0;
        bool found = false;
        foreach (int decorationId in GameDataMng.UserInfo.EquipTrough.Values)
        {
            DecorationInfo info;
            if (!GameDataMng.UserInfo.decorationInfos.TryGetValue(decorationId, out info))
            {
                continue;
            }
            if (info.GetAddAttributeID1() == id)
            {
                value += info.GetAddAttributeAddtion1();
                found = true;
            }
            if (info.GetAddAttributeID2() == id)
            {
                value += info.GetAddAttributeAddtion2();
                found = true;
            }
            if (info.GetMaxEffectID() == id && info.GetUpgradeData() != null && info.IsMaxLevel())
            {
                value += info.GetMaxAddtion();
                found = true;
            }
        }
        return found;
    }

    /// <summary>
    /// The skate's own bonus in percent at its level: its effects below 1003 (higher ids are the
    /// parkour perks that WorldMode applies).
    /// </summary>
    public static float GetSkateValue(int skate)
    {
        SkateInfo info = GameDataMng.UserInfo.SkateInfos[skate];
        float value = 0;
        foreach (var pair in info.GetUpgradeAdvance(info.level))
        {
            if (pair.Key < 1003)
            {
                value += pair.Value;
            }
        }
        return value;
    }
}
