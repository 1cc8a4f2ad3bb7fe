/*
 * User preferences saved as JSON under the name Setting; Load returns the defaults when the loader
 * yields null.
 */
using LitJson;

public class Setting
{
	private float rateMin = 0.1f;
	private float rateMax = 1f;


	public float xRate = 0.5f;
	public float yRate = 0.65f;

	public float AudioVolume = 1;
	public float MusicVolume = 1;
    public bool autologin = true;
	
	public static Setting Load()
	{
		Setting setting = GameSaveLoadMng.loadStringFromFile<Setting>("Setting", false) ?? new Setting();
		return setting;
	}
	
	public void Save()
	{
		string data = JsonMapper.ToJson(this);
		GameSaveLoadMng.saveStringToFile(data, "Setting");
	}
	
	private float GetRate(float rate)
	{
		// Maps a rate from 0 to 1 linearly onto 0.1 to 1: the default xRate of 0.5 gives 0.55.
		return rateMin + (rateMax - rateMin) * rate;
	}
	
	public float GetXRateReal()
	{
		return GetRate(xRate);
	}

	public void SetRate(float xRate, float yRate)
	{
		this.xRate = xRate;
		this.yRate = yRate;
	}

	public void SetRate(float xRate)
	{
		this.xRate = xRate;
	}

	public void SetAudio(float volume)
	{
		this.AudioVolume = volume;
	}

	public void SetAudio(bool enable)
	{
		// The bool setters store 1 or 0, and the enable checks treat any volume above 0.5 as on,
		// so exactly 0.5 reads as off.
		this.AudioVolume = enable ? 1 : 0;
	}

	public bool IsAudioEnable()
	{
		return this.AudioVolume > 0.5f;
	}

	public void SetMusic(float volume)
	{
		this.MusicVolume = volume;
	}

	public void SetMusic(bool enable)
	{
		this.MusicVolume = enable ? 1 : 0;
	}

	public bool IsMusicEnable()
	{
		return this.MusicVolume > 0.5f;
	}

    public bool IsAutoLogin()
    {
        return this.autologin;
    }

    public void SetAutoLogin(bool value)
    {
        autologin = value;
    }
}
