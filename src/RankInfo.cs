/*
 * Serialized current rank and score, each with a history counterpart; every setter replaces a
 * negative input with a fallback.
 */
using Thrift.Protocol;

public class RankInfo
{
    private int score;
	private int scoreHistory;
    private int rank = 10000;
	private int rankHistory = 10000;

    public RankInfo()
    {

    }
	
    [TDataMember(1)]
    public int Rank
    {
		get { return this.rank;}
        set
        {
			if (value >= 0)
			{
            	this.rank = value;
			}
			else
			{
				// A negative rank takes the value RankHistory holds at that moment.
				this.rank = this.RankHistory;
			}
        }       
    }

	[TDataMember(2)]
	public int RankHistory
	{
		get { return this.rankHistory;}
		set
		{
			if (value >= 0)
			{
				this.rankHistory = value;
			}
			else
			{
				// A negative history value resets to 10000, the same value rank starts at.
				this.rankHistory = 10000;
			}
		}       
	}

	[TDataMember(3)]
    public int Score
    {
		get { return this.score; }
        set
		{
			if(value >= 0)
			{
				this.score = value;
			}
			else
			{
				// A negative score takes ScoreHistory; a negative ScoreHistory becomes 0.
				this.score = this.ScoreHistory;		
			}
        }
    }

	[TDataMember(4)]
	public int ScoreHistory
	{
		get { return this.scoreHistory; }
		set
		{
			if(value >= 0)
			{
				this.scoreHistory = value;
			}
			else
			{
				this.scoreHistory = 0;		
			}
		}
	}
}
