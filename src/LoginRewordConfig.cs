/// <summary>
/// Holds one login-reward row, either built by GameInfo.AddOneLoginReword with ID left at 0, or
/// parsed from four integer columns: ID, Day, ItemID, Num.
/// </summary>
public class LoginRewordConfig
{
    public int ID;
    public int Day;
    public int ItemID;
    public int Num;

    public LoginRewordConfig()
    {
        
    }
    
    public LoginRewordConfig(DataConfig gc)
    {
        int startIndex = 0;
        ID = int.Parse(gc.data[startIndex++]);
        Day = int.Parse(gc.data[startIndex++]);
        ItemID = int.Parse(gc.data[startIndex++]);
        Num = int.Parse(gc.data[startIndex++]);
    }
}
