//数据格式
public class ChargeConfig
{
    public int ID;
    public int ProductID;
    public int ProductNum;
    public int PriceID;
    public string ProductName;
    public int PriceNum;
    public int discount;

    /// <summary>
    /// Leaves every field at its default, for building an instance by hand.
    /// </summary>
    public ChargeConfig() { }
    /// <summary>
    /// Reads seven columns in the order ID, ProductName, ProductID, ProductNum, PriceID, PriceNum,
    /// discount, which differs from the field order; every column except ProductName must be
    /// integer text.
    /// </summary>
    public ChargeConfig(DataConfig gc)
    {
        int cursor = 0;

        ID = int.Parse(gc.data[cursor++]);
        ProductName = gc.data[cursor++];
        ProductID = int.Parse(gc.data[cursor++]);
        ProductNum = int.Parse(gc.data[cursor++]);
        PriceID = int.Parse(gc.data[cursor++]);
        PriceNum = int.Parse(gc.data[cursor++]);
        discount = int.Parse(gc.data[cursor++]);
    }
}
