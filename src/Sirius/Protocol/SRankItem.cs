using Thrift.Protocol;

namespace Sirius.Protocol
{
    /// <summary>
    /// One leaderboard row, as RankGetRange returns it. Rank counts from 0 at the top.
    /// </summary>
    public class SRankItem
    {
        [TDataMember(1)] public string Uid;
        [TDataMember(2)] public string DispName;
        [TDataMember(3)] public string IconName;
        [TDataMember(4)] public int Rank;
        [TDataMember(5)] public int Score;
    }
}
