/*
 * Serializable pair of a finish flag and an amount, optionally set from an ActiveAmount value's
 * integer.
 */
using Thrift.Protocol;

public class ActiveAmountInfo
{
	[TDataMember(1)]public bool isFinish;
	[TDataMember(2)] public int amount;
	
	public ActiveAmountInfo()
	{
		this.amount = 0;
	}
	
	public ActiveAmountInfo(ActiveAmount activeType)
	{
		this.amount = (int) activeType;
	}
}
