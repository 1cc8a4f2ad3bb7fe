/*
 * Keeps settings as name-to-string pairs in one dictionary and reads them back as text, float or
 * int. AddSetting inserts or overwrites, but SetSetting changes only names already present, so a
 * name must be added before it can be set.
 */
using System.Collections.Generic;

/// <summary>
/// 设定数据类
/// 注意：由于设定值只有本地更改，服务器没有，所以数据类不需要算法表解析它
/// </summary>
public class SettingData
{
	public Dictionary<string, string> settings;
	
	public SettingData()
	{
		settings = new Dictionary<string, string>();
	}
	
	public void AddSetting(string name, string setting)
	{
		settings[name] = setting;
	}
	
	public string GetSetting(string name)
	{
		if (settings.ContainsKey(name))
		{
			return settings[name];
		}
		return string.Empty;
	}
	
	public void SetSetting(string name, string value)
	{
		if (settings.ContainsKey(name))
		{
			settings[name] = value;
		}
	}
	
	public float GetSettingFloat(string name)
	{
		if (settings.ContainsKey(name))
		{
			return float.Parse(settings[name]);
		}
		// A missing name falls back to 0.6 here and to 1 in GetSettingInt, not to zero.
		return 0.6f;
	}
	
	public int GetSettingInt(string name)
	{
		if (settings.ContainsKey(name))
		{
			return int.Parse(settings[name]);
		}
		return 1;
	}
	
	public override string ToString()
	{
		string data = string.Empty;
		foreach (KeyValuePair<string, string> _pair in settings)
		{
			data += _pair.Key + ":" + _pair.Value + "\n";
		}
		return data;
	}
}
