using UnityEngine;

[AddComponentMenu("Drop/TreasureChest")]
public class TreasureChest : Drop 
{
	void Start()
	{
		InitDrop();
	}
	
	protected override void CustomCollect(GameObject go)
	{
		// Adds the raw buff with no double-mode or decoration bonus.
		GameScore.Score += (int)dropData.buff;
		
		GSModuleScore.instance.OnSetRewardNumberStar(dropData);
		Destroy(gameObject);
	}
}
