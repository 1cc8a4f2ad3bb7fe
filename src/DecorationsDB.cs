/// <summary>
/// Decoration effect ids (GameScore.GetDecorationValue): 1000/1001 score and cash pickups,
/// 1002/1003 score and gold bonus in percent.
/// </summary>
public class DecorationsDB
{
    public enum DesEnum
    {
        SuperEffect = 1002,
        HyperEffect = 1003,
    }
}
