using System.Collections.Generic;
using UnityEngine;
using MiniJSON;
using SimpleJSON;

// Misson进度管理
public class MissionManager : ScriptableObject
{
	int stageId;
	List<StageMissionConfig> mission;

	static MissionManager mShare = null;
}
