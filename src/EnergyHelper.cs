/*
 * Derives the player's energy from the clock: one point for each kCoolDownTime seconds since
 * UserInfo.LastEnergyTime, up to kMax, with AddtionalEnergy held separately as bonus points above
 * the cap. Each method first recomputes the timed count from ServerTime. It then spends or adds
 * points by moving LastEnergyTime or by changing AddtionalEnergy. Setting the time to now minus
 * 9000, which is kMax times kCoolDownTime, makes the timed count read exactly full.
 */
using UnityEngine;

public class EnergyHelper
{
	public const int kMax = 15;
	public const int kCoolDownTime = 600;
	/// <summary>
	/// Scratch values that every call overwrites; nothing is carried between calls through them.
	/// </summary>
	static int energy;
	static int lastTime;

    static public int Energy
	{
		get
		{
			lastTime = GameDataMng.UserInfo.LastEnergyTime;

			int detaTime = ServerTime.CurrentSecond - lastTime;
			// For example, 1500 seconds since LastEnergyTime gives 2 points; a LastEnergyTime in
			// the future gives a negative count, which falls to the 0 branch.
			int energyAdd = detaTime / kCoolDownTime;
			
			if (energyAdd > 0)
			{

				if(energyAdd + GameDataMng.UserInfo.AddtionalEnergy >= kMax)
				{
					//当体力即RealEnergy+AddtionalEnergy时,前AddtionalEnergy点体力用掉了,LastEnergyTime可能距离当前时间已经很久了,为了防止用玩剩余的AddtionalEnergy再用RealEnergy,最好做如下设置:
					//到0了设置为lastTime为9000秒
					GameDataMng.UserInfo.LastEnergyTime = ServerTime.CurrentSecond - 9000;
					// Results at or above the cap add the bonus energy on top of the cap.
					energy = (kMax + GameDataMng.UserInfo.AddtionalEnergy);
				}
				else
				{
					energy = (int)energyAdd;
				}
			}
			else
			{
				energy = 0;
			}

			return energy;
		}

	}

	static public int UseEnergy()            //use energy
	{
		lastTime = GameDataMng.UserInfo.LastEnergyTime;

		int detaTime = ServerTime.CurrentSecond - lastTime;
		int energyAdd = detaTime / kCoolDownTime;

		if (energyAdd > 0)
		{
			if (energyAdd + GameDataMng.UserInfo.AddtionalEnergy >= kMax)
			{
				energy = kMax + GameDataMng.UserInfo.AddtionalEnergy - 1;
				if(GameDataMng.UserInfo.AddtionalEnergy > 0)
					//当前体力即RealEnergy+AddtionalEnergy如果已经到了最大值15并且有剩余AddtionalEnergy(AddtionalEnergy != 0),使用一点体力,从剩余AddtionalEnergy减少
				{
					GameDataMng.UserInfo.AddtionalEnergy--;
				}
				else
				{
					// With no bonus left, moving the time forward one cooldown removes one timed
					// point.
					GameDataMng.UserInfo.LastEnergyTime += kCoolDownTime; 
				}
			}
			else if(energyAdd >= 1)
			{
				energy = (int)energyAdd - 1;
				GameDataMng.UserInfo.LastEnergyTime += kCoolDownTime; 
			}

			// Returns the energy left after using one point.
			return energy;
		}
		return 0;
	}

	
	static public int AddEnergy(int amount)  //add energy in Bank
	{
		lastTime = GameDataMng.UserInfo.LastEnergyTime;

		int detaTime = ServerTime.CurrentSecond - lastTime;
		int energyAdd = detaTime / kCoolDownTime;

		if(energyAdd >= kMax)
		{
			//体力已经满了,体力数量设置为15+amount,以便可以使用这么多点,使用体力是用的AddtionalEnergy体力,可再加到15的值是从RealEnergy+AddtionalEnergy计算的 
			GameDataMng.UserInfo.AddtionalEnergy += amount;
			energy = kMax + amount;
			//到0了设置为lastTime为9000秒
			GameDataMng.UserInfo.LastEnergyTime = ServerTime.CurrentSecond - 9000;
		}
		else if(energyAdd >= 0)
		{
			if(energyAdd + amount >= kMax)
			{	
				// Only the overflow past kMax becomes bonus. For example, 12 timed plus 5 added
				// stores 2 more, and with no earlier bonus reports 17.
				GameDataMng.UserInfo.AddtionalEnergy += (energyAdd + amount - kMax);
				energy = kMax + GameDataMng.UserInfo.AddtionalEnergy;
				GameDataMng.UserInfo.LastEnergyTime = ServerTime.CurrentSecond - 9000;
			}
			else
			{
				energy = energyAdd + amount;
				GameDataMng.UserInfo.AddtionalEnergy = 0;
				// Rewinds the time so that the timed count later reads exactly energy; for
				// example, 7 points puts it 4200 seconds back. Any bonus is cleared.
				GameDataMng.UserInfo.LastEnergyTime = ServerTime.CurrentSecond - energy * kCoolDownTime; 
			}



		}
		else
		{
			// A LastEnergyTime in the future is reset to now, and the amount is not added.
			GameDataMng.UserInfo.LastEnergyTime = ServerTime.CurrentSecond;
			energy = 0;
		}
		return energy;
	}


	static public int AddEnergyInActivity(int amount)     //添加体力
	{
		lastTime = GameDataMng.UserInfo.LastEnergyTime;
		
		int detaTime = ServerTime.CurrentSecond - lastTime;
		int energyAdd = detaTime / kCoolDownTime;

		// Unlike AddEnergy, overflow past kMax is dropped and AddtionalEnergy is left unchanged.
		if (energyAdd + amount >= kMax)
		{
			energy = kMax;
			GameDataMng.UserInfo.LastEnergyTime = ServerTime.CurrentSecond - 9000;
		}
		else
		{
			energy = energyAdd + amount;
			GameDataMng.UserInfo.LastEnergyTime = ServerTime.CurrentSecond - energy * kCoolDownTime; 
		}
		
		return energy;
	}

	static public int GetCoolDownTime()
	{
		lastTime = GameDataMng.UserInfo.LastEnergyTime;
		
		int detaTime = ServerTime.CurrentSecond - lastTime;
		int energyAdd = detaTime / kCoolDownTime;

		if (energyAdd >= kMax)
		{
			return 0;
		}

		// Seconds until the next point: with 1500 seconds elapsed, 3 times 600 minus 1500 leaves
		// 300.
		return ((energyAdd + 1) * kCoolDownTime - (ServerTime.CurrentSecond - lastTime));
	}

}
