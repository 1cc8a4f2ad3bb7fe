/*
 * Offers one-shot skill buttons at the start of a run. The first time the player status reads
 * Running, ActiveUI records the start time and, outside the default stage mode, shows the
 * plasma-shield and long-charge buttons for the items the user holds. Update fills each button's
 * Block sprite over four seconds and destroys this object about four seconds after activation.
 * Pressing a button consumes the item and sends OnSkill to the player.
 */
using UnityEngine;

class FirstCharge : MonoBehaviour
{
    public GameObject plasmaShield;
    public GameObject longCharge;

    private float countdown;
    private bool m_start=false;
    private float starttime;

    private void ActiveUI()
    {
        if (m_start == true)
            return;

        m_start = true;
        starttime = Time.time;

        // m_start and starttime are set before this return. So in the default stage mode no button
        // shows, but the countdown still removes the object.
        if (GameDataMng.UserInfo.StageMode == default(StageModeType))
            return;

        if (UserInfoUtil.GetItemNum(SkillDB.SkillEnum.Skill_PlasmaShield) > 0)
        {
            plasmaShield.SetActive(true);
            UIEventListener.Get(plasmaShield).onClick = OnPlasmaShield;
        }

        if (UserInfoUtil.GetItemNum(SkillDB.SkillEnum.Skill_ChargeLong) > 0)
        {
            longCharge.SetActive(true);
            UIEventListener.Get(longCharge).onClick = OnChargeLong;
        }

        if (!longCharge.activeSelf)
        {
            Vector3 vct = longCharge.transform.localPosition;
            vct.x = 0;
            longCharge.transform.localPosition = vct;
        }
    }
    
    void OnPlasmaShield(GameObject go)
    {
        UserInfoUtil.UseItem(SkillDB.SkillEnum.Skill_PlasmaShield);
        ShootManager.instance.playerGameObject.SendMessage("OnSkill", SkillDB.SkillEnum.Skill_PlasmaShield, SendMessageOptions.DontRequireReceiver);
        plasmaShield.SetActive(false);
        longCharge.SetActive(false);
    }

    void OnChargeLong(GameObject go)
    {
        UserInfoUtil.UseItem(SkillDB.SkillEnum.Skill_ChargeLong);
        ShootManager.instance.playerGameObject.SendMessage("OnSkill",  SkillDB.SkillEnum.Skill_ChargeLong, SendMessageOptions.DontRequireReceiver);

        // Unlike the shield, taking the long charge destroys this object at once instead of
        // waiting out the countdown.
        PlayerSkill.Share.HideSkill();
        PlayerSkill.Share.firstChargeOrNot = true;

        Destroy(this.gameObject);
    }
   
	void Update () 
    {
        if (ShootManager.instance.playerScript.status == PlayerShoot.PlayerStatus.Running)
            ActiveUI();

        if (longCharge)
        {
            UpdateState(longCharge, starttime, 4.0f);
        }
        if (plasmaShield)
        {
            UpdateState(plasmaShield, starttime, 4.0f);
        }
        
        if(!m_start)
            return;

        countdown += Time.deltaTime;

        if (countdown > 4.0f)
            Destroy(this.gameObject);
	}

    void UpdateState(GameObject button, float startTime, float defaultTime)
    {
        // Fraction of the four-second window that has elapsed: one second after activation gives
        // 0.25.
        float stateValue = (Time.time - startTime) / defaultTime;
        GameObject block = GenericHelper.FindChildByName(button, "Block");

        UISprite ic = block.GetComponent<UISprite>();

        if(null!=ic)
            ic.fillAmount = stateValue;
    }
}
