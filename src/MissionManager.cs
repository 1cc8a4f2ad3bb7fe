/*
 * Holds a stage id, stage mission configs and a static instance field.
 */
using System.Collections.Generic;
using UnityEngine;

// Misson进度管理
public class MissionManager : ScriptableObject
{
	int stageId;
	List<StageMissionConfig> mission;

	static MissionManager mShare = null;
}
