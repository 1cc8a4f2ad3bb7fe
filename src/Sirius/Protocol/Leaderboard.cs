namespace Sirius.Protocol
{
    /// <summary>
    /// Rank table id, sent as "tbl"; value minus one indexes UserInfo.rankInfos.
    /// </summary>
    public enum Leaderboard
    {
        Office = 1,
        Lab = 2,
        Gymnasium = 3,
    }
}
