/// <summary>
/// Holds one upgrade stage's level and its costs. A positive FixedNum makes the fixed id and amount
/// take precedence over the added ones.
/// </summary>
public class WeaponUpgradeStage
{
    public int Level;

    public int AddedID;
    public int AddedNum;
    public int FixedID;
    public int FixedNum;

    public WeaponUpgradeStage()
    {

    }

    public int GetID()
    {
        return IsFixed() ? FixedID : AddedID;
    }

    public int GetNum()
    {
        return IsFixed() ? FixedNum : AddedNum;
    }

    public bool IsFixed()
    {
        return FixedNum > 0;
    }
}
