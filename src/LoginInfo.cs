/*
 * Serialized daily login reward entry; a GetFlag of 0 means the reward can still be claimed.
 */
using Thrift.Protocol;

public class LoginInfo
{
    [TDataMember(1)]public int Day;
    [TDataMember(2)]public int GetFlag; //0:没有领取奖励,1:已经领取奖励

    public LoginInfo()
    {

    }

	public bool CanGet()
	{
		return GetFlag == 0;
	}
}
