/*
 * Scene state with no behaviour beyond its SceneState base.
 */
using UnityEngine;


public class SceneAchievement : SceneState
{
	public SceneAchievement ()
	{

	}
}
