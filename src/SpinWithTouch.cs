/*
 * Character-select carousel. Three heroes sit on rotateGroup, and a drag or a TurnCamera call
 * rotates the group 120 degrees per step with iTween, updates d_characterId and highlights the
 * chosen hero's weapon meshes. mState blocks new turns until the group tween's
 * OnTurnCameraComplete callback clears it. That callback stores the selection in GameRuntimeData
 * and fills the info panel with the role's name and level. It then shows upgrade or unlock-price
 * controls depending on whether the role is unlocked, and finally selects and saves the role
 * through UserInfoUtil.
 */
using UnityEngine;

[AddComponentMenu("Character/Spin With Touch")]
public class SpinWithTouch : MonoBehaviour
{

	/// <summary>
	/// Drives the wrap of d_characterId and the loop over the Player_1 to Player_3 children; 120
	/// degrees is 360 divided by this count.
	/// </summary>
	const int heroesNumber = 3;

	public LayerMask defaultLayer;
	public LayerMask modelUILayer;

	public Transform rotateGroup;    //相机旋转组
	/// <summary>
	/// True while a group rotation is in flight; cleared only in OnTurnCameraComplete.
	/// </summary>
	bool mState = false;
		
	//离线脚本操作的
	private int d_characterId=0;//当前选择的模型ID
	public GameObject m_buttonPrepare;//按钮对象
	private GameObject m_lockLevelButton;
	private GameObject m_goldPicture;
	private GameObject m_roleUpgradeTip;

	/// <summary>
	/// Weapons of heroes that are not selected are tinted 64/255 gray, and the selected hero's
	/// weapons 150/255.
	/// </summary>
	private Color defaultColor = new Color(64 / 255.0f, 64 / 255.0f, 64 / 255.0f);
	private Color selectColor = new Color(150 / 255.0f, 150 / 255.0f, 150 / 255.0f);
	

	//人物切换的信息框
	public GameObject PlayCharacterInfo;

	//左右箭头
	public GameObject m_prepareLeft;  // 向左箭头
	public GameObject m_prepareRight;  // 向右箭头

	private void OnDrag(Vector2 delta)
	{
        // Cancels the pending click so that a drag does not also count as a tap on release.
        UICamera.currentTouch.clickNotification = UICamera.ClickNotification.None;

        // A drag to the right turns with leftToRight false. Each drag event asks for a step, but
        // mState drops the extra requests until the current tween ends.
        if (delta.x > 0)
		{
			TurnCamera(false, true);   
		}
		else
		{
			TurnCamera(true, true);       
		}
    }

	public float speed = 1.0f;

    // 人物首页显示
    public void TurnCamera(int idx)
    {
        // When idx is already current, it only copies the saved role into currentSelectPeople and
        // does not rotate.
        if(d_characterId == idx)
        {
            GameRuntimeData.currentSelectPeople = GameDataMng.UserInfo.RoleSelected;
            return;
        }

        d_characterId = idx;

        // Example: idx 1 makes one left-to-right step, and idx 2 makes 3 - 2 = 1 step the other
        // way; both leave isTurn false because d_characterId is already set.
        if(d_characterId <= 1) {
            for ( int i = 0; i < d_characterId; i++ ) {
                TurnCamera(true, false);
            }
        } else {
            for (int i = 0; i < heroesNumber - d_characterId; i++) {
                TurnCamera(false, false);
            }
        }
    }

	//左右控制转动
	public void TurnCamera(bool leftToRight, bool isTurn)
	{
		if (mState)
			return;

		mState = true;

		// The new angle is relative to the current one, so mState keeps a turn from starting at an
		// angle partway through a tween.
		Vector3 ra = rotateGroup.eulerAngles;

		if (leftToRight)
		{
			ra.y += 120.0f;
			if (isTurn)
				d_characterId = ++d_characterId % heroesNumber;		//0~2循环
		}
		else
		{
			ra.y -= 120.0f;
			if (isTurn)
			{
				// Going the other way, 0 wraps to 2.
				if (d_characterId <= 0)
					d_characterId = 2;
				else
					d_characterId--;
			}
		}

		iTween.RotateTo(rotateGroup.gameObject, iTween.Hash(
            "rotation", ra,
            "time", 0.5f,
            "oncompletetarget", gameObject, "oncomplete", "OnTurnCameraComplete",
            "easetype", iTween.EaseType.linear)
            );

		for (int i = 0; i < heroesNumber; i++)
		{
			//获取每一个子节点
			GameObject childGO = GenericHelper.FindChildByName(rotateGroup.transform.gameObject, "Player_" + (i + 1), true);

            // when the flying select ,the角色背饰 may be zoom in and out, but the angle of child node still, case the UI (child node) chaos
            // here, when turn rotateGroup around, the child node should keep static.
            Vector3 childGO_angle = childGO.transform.eulerAngles;

			// Any of these lookups may return null; each weapon is checked before use.
			GameObject weaponGO = GenericHelper.FindChildByPartName(childGO, "P_M_", "weapon", true);
			GameObject handLeft = GenericHelper.FindChildByName (childGO,"main_hand", true);
			GameObject handRight = GenericHelper.FindChildByName (childGO,"off_hand", true);
			GameObject weaponGoLeft = GenericHelper.FindChildByPartName (handLeft,"W_M_",true);
			GameObject weaponGoRight = GenericHelper.FindChildByPartName (handRight,"W_M_",true);
			// The selected hero's weapons move to the ModelUI layer with the lighter color, and
			// the others return to Default with the darker color.
			if (i == d_characterId)
			{
				//将当前人物显示的层级调到UI层 , 而且颜色改亮
				if(weaponGO != null)	
				{
					weaponGO.layer = LayerMask.NameToLayer ("ModelUI");
					weaponGO.GetComponent<SkinnedMeshRenderer>().material.color = selectColor;
				}

				if (weaponGoLeft != null) 
				{
					weaponGoLeft.layer = LayerMask.NameToLayer ("ModelUI");
					weaponGoLeft.GetComponent<MeshRenderer> ().material.color = selectColor;
				}

				if (weaponGoRight != null)
				{
					weaponGoRight.layer = LayerMask.NameToLayer ("ModelUI");
					weaponGoRight.GetComponent<MeshRenderer> ().material.color = selectColor;
				}
			}
			else
			{
				//非当前人物将当前图层调回Default层 , 颜色改为灰色
				if(weaponGO != null)	
				{
					weaponGO.layer = LayerMask.NameToLayer ("Default");
					weaponGO.GetComponent<SkinnedMeshRenderer>().material.color = defaultColor;
				}

				if (weaponGoLeft != null) 
				{
					weaponGoLeft.layer = LayerMask.NameToLayer ("Default");
					weaponGoLeft.GetComponent<MeshRenderer> ().material.color = defaultColor;
				}

				if (weaponGoRight != null)
				{
					weaponGoRight.layer = LayerMask.NameToLayer ("Default");
					weaponGoRight.GetComponent<MeshRenderer> ().material.color = defaultColor;
				}
			}

			//以人物旋转组中心旋转，每个人物间隔90度
			if (leftToRight)
			{
				ra.y += 90.0f;
			}
			else
			{
				ra.y -= 90.0f;
			}

            // No oncomplete is given here, so only the group tween triggers OnTurnCameraComplete.
            iTween.RotateTo(childGO, iTween.Hash(
                "rotation", childGO_angle,
                "time", 0.5f,
                "oncompletetarget", gameObject,
                "easetype", iTween.EaseType.linear)
                );
		}

        Debug.Log(d_characterId);
    }

	//回调事件 判断是否已锁定
	public void OnTurnCameraComplete()
	{
		mState = false;

		//设置是否已锁定
        GameRuntimeData.currentSelectPeople = d_characterId % 3;
		RoleInfo roleInfo = UserInfoUtil.GetOneRoleInfo(GameRuntimeData.currentSelectPeople);
		//设置角色类型和等级
		GenericHelper.FindChildByName(PlayCharacterInfo,"LabelName",true).GetComponent<UILabel>().text = roleInfo.GetNameUI();
		GenericHelper.FindChildByName(PlayCharacterInfo,"LabelLevel",true).GetComponent<UILabel>().text = "Lv"+roleInfo.Level;


		m_lockLevelButton = GenericHelper.FindChildByName (PlayCharacterInfo , "ButtonLock" , true);
		m_goldPicture = GenericHelper.FindChildByName (m_buttonPrepare , "SkillPicture" , true);
		m_roleUpgradeTip = GenericHelper.FindChildByName (m_lockLevelButton , "RoleUpgrade" , true);

		//设置角色升级提示(显示升级角色所需钱数)表背景
		m_roleUpgradeTip.SetActive (false);

		//设置角色解锁等级 、 解锁界面等级 、 按钮文字 、 绍介背景图片
		UILabel buttonLockLevelLabel = GenericHelper.FindChildByName (m_lockLevelButton.transform.parent.gameObject , "LabelLevel" , true).GetComponent<UILabel>();
		UILabel buttonLockLabel = GenericHelper.FindChildByName (m_lockLevelButton , "Label" , true).GetComponent<UILabel>();



		// An unlocked role shows its level, an upgrade label and the prepare button, with the
		// price picture hidden.
		if(roleInfo.IsUnLock())
		{
			buttonLockLevelLabel.text = "Lv" + roleInfo.Level;
			buttonLockLabel.text = "升级";
		
            m_goldPicture.SetActive(false);
			GenericHelper.FindChildByName (m_buttonPrepare , "Sprite" , true).SetActive(true);
			m_lockLevelButton.SetActive (true);

			m_prepareLeft.SetActive (false);
			m_prepareRight.SetActive (false);
			m_buttonPrepare.SetActive (true);


		}
		else
		{
			//没解锁
			//将钻石或金币值 和图片设置
			buttonLockLabel.text = "解锁";
			buttonLockLevelLabel.text = "Lv" + roleInfo.GetMaxLevel();
			UISprite goldPictureScript = GenericHelper.FindChildByName (m_goldPicture , "Sprite" , true).GetComponent<UISprite>();
			UILabel goldLabel = GenericHelper.FindChildByName (m_goldPicture , "LabelSkillName" , true).GetComponent<UILabel>();


            // The diamond price takes precedence when it is positive; otherwise the gold price is
            // shown.
            if (roleInfo.GetPriceDiamond() > 0)
			{
                goldPictureScript.spriteName = "diamond";
                goldLabel.text = roleInfo.GetPriceDiamond().ToString();
			}
			else
			{
                goldPictureScript.spriteName = "money";
                goldLabel.text = roleInfo.GetPriceGold().ToString();
			}


			//隐藏居中的解锁按钮(产品文件已指明此按钮永远隐藏)
			GenericHelper.FindChildByName (m_buttonPrepare , "Sprite" , true).SetActive(false);

			m_goldPicture.SetActive(true);
			m_lockLevelButton.SetActive (false);

			//隐藏左右箭头
			m_prepareLeft.SetActive (false);
			m_prepareRight.SetActive (false);

			//隐藏居中的解锁按钮
			m_buttonPrepare.SetActive (false);
		}

        //save roleInfo
        UserInfoUtil.SelectRole(GameRuntimeData.currentSelectPeople);
        // The selection is saved even when the role is still locked.
        UserInfoUtil.Save();
    }

}
