/*
 * Shows the current stage goal in finite mode. Init reads the stage's config for the background
 * sprite and the condition type. MissionCount, called from elsewhere, adds to a counter only when
 * its condition matches. For distance goals, Update overwrites the label every frame with the
 * mileage instead of the counter.
 */
using UnityEngine;

[AddComponentMenu("UI/GS StageMission")]
public class GSStageMission : MonoBehaviour
{

    //任务个数
    private int missionNumber;
    //任务条件
    private string missionCondition;

    public static GSStageMission Share;
    // 物体本身
    private GameObject mGameObject;
    // 背景框
    UISprite backGround;
    // 任务数量
    UILabel label1;

	// Use this for initialization
	void Start()
	{
		Share = this;
		mGameObject = gameObject;
        Init();
	}
    /// <summary>
    /// 初始化闯关信息
    /// </summary>
    void Init()
    {
        // Infinite mode only hides the object; the rest of Init still runs and reads the finite
        // config for stageIDFinite.
        if (GameDataMng.UserInfo.StageMode == StageModeType.Infinite)
        {
            // 无尽模式隐藏
            gameObject.SetActive(false);
        }
        StageFiniteMissionConfig config = GameDataMng.GameInfo.StageFiniteMissionConfigs[GameRuntimeData.stageIDFinite];
        // 获取组件
        backGround = GenericHelper.FindChildWidgetByName<UISprite>(mGameObject, "Background", true);
        if (backGround)
        {
            // 设置图片
            backGround.spriteName = config.spriteName;
        }
        // missionNumber is still 0 at this point, so the label starts as "X 0".
        label1 = GenericHelper.FindChildWidgetByName<UILabel>(mGameObject, "Label1", true);
        if (label1)
        {
            // 设置文本
            label1.text = string.Format("X {0}", missionNumber.ToString());
        }
        // 赋值任务条件
        missionCondition = config.conditionType;
    }

    void UpdateMission()
    {
        if (GameDataMng.UserInfo.StageMode == StageModeType.Finite)
        {
            Animation backGroundAni = GenericHelper.FindChildWidgetByName<Animation>(gameObject, "Background", true);
            if (backGroundAni)
            {
                backGroundAni.Play("StageMissionbg");
            }
        }
        if (label1)
        {
            // 设置文本
            label1.text = string.Format("X {0}", missionNumber.ToString());
        }
    }

	void Update()
	{
        // The mileage is truncated by the int cast, so 12.9 shows as "X 12".
        if (IsDistanceContidion())
        {
            if (label1)
            {
                label1.text = string.Format("X {0}", ((int)GameScore.Mileage).ToString());
            }
        }
	}
	//外界调用
	public void MissionCount(string condition, int number)
	{
        // Matching is exact string equality. Before Init runs, missionCondition is null, so any
        // non-null condition is ignored.
        if (condition != missionCondition)
        {
            return; 
        }
        missionNumber += number;
        UpdateMission();
	}

    // 是否时距离条件类型
    public bool IsDistanceContidion()
    {
        return (missionCondition == "Distance");
    }
    /// <summary>
    /// 获得任务数量
    /// </summary>
    /// <returns>闯关任务数量</returns>
    public int GetMissionNumber()
    {
        return missionNumber;
    }

}
