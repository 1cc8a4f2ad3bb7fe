/*
 * Drives one row of the prop upgrade list. Init finds the player's stored effect value for a prop
 * in GameDataMng.UserInfo.propList and uses the PropData to work out the level, price and next
 * value, then fills the row's labels. The sell button calls OnUpgradeProp, which charges diamonds
 * or gold depending on buyingType. It then calls SetPropInfo to advance the cached values, write
 * the new value back to propList and redraw the row, and finally saves the user info. Once the
 * value reaches maxValue, the row hides its sell button and arrow and shows a max marker instead.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIProp : MonoBehaviour
{
	/// <summary>
	/// Child widgets cached by Start; Init and SetPropInfo read them, so Start must have run before
	/// either is called.
	/// </summary>
	GameObject icon;
	GameObject propName;
	GameObject currentLevel;
	GameObject maxLevel;
	GameObject description;
	GameObject currentEffect;
	GameObject nextEffect;
	GameObject buttonSell;
	GameObject arrow;
	GameObject buttonMax;

	int buyingType;
	int buyingAmount;
	/// <summary>
	/// Cost of the next upgrade in diamonds or gold; for gold props it grows by buyingAmount after
	/// each purchase.
	/// </summary>
	int price;
	int id;
	/// <summary>
	/// One-based level worked out from the stored effect value, not read from the data.
	/// </summary>
	int level;
	int addedEffect;
	/// <summary>
	/// The value the next purchase will grant, kept at the stored value plus addedEffect.
	/// </summary>
	int nextLevelEffect;
	/// <summary>
	/// The effect value at prop.maxLevel; reaching it exactly hides the sell button.
	/// </summary>
	int maxValue;
	int baseValue;
	
	// Use this for initialization
	void Start ()
	{
		icon = GenericHelper.FindChildByName(gameObject, "Icon", true);
		propName = GenericHelper.FindChildByName(gameObject, "Name", true);
		currentLevel = GenericHelper.FindChildByName(gameObject, "CurrentLevel", true);
		maxLevel = GenericHelper.FindChildByName(gameObject, "MaxLevel", true);
		description = GenericHelper.FindChildByName(gameObject, "Description", true);
		currentEffect = GenericHelper.FindChildByName(gameObject, "CurrentEffect", true);
		nextEffect = GenericHelper.FindChildByName(gameObject, "NextEffect", true);
		buttonSell = GenericHelper.FindChildByName(gameObject, "Button - Sell", true);
		arrow = GenericHelper.FindChildByName(gameObject, "Arrow", true);
		buttonMax = GenericHelper.FindChildByName(gameObject, "Button - Max", true);
	}
	
	public void Init (int key, PropData prop)
	{
		// Start is called here so the child references exist even when Init runs before Unity's
		// own Start; Unity's later call just finds the same children again.
		Start();
		// Only the entry whose key matches fills the row; if the key is not in propList, no label
		// is set and the button gets no handler.
		foreach ( KeyValuePair<int, int> pair in GameDataMng.UserInfo.propList )
		{
			if ( key == pair.Key )
			{
                id = key;
                addedEffect = prop.addedPerLevel;
				buyingType = prop.buyingType;
				buyingAmount = prop.buyingAmount;
                nextLevelEffect = pair.Value + addedEffect;
                baseValue = prop.baseValue;
				
				propName.GetComponent<UILabel>().text = prop.name;
				icon.GetComponent<UISprite>().spriteName = prop.propSpriteName;
				
				// Example: baseValue 10, addedPerLevel 5 and stored value 20 give (20 - 10) / 5 +
				// 1 = 3. Integer division drops any value that falls between steps.
				level = (pair.Value - baseValue) / addedEffect + 1;
				string str = string.Format("LV.{0}", level);
				currentLevel.GetComponent<UILabel>().text = str;
				
				string str1 = string.Format("LV.{0}", prop.maxLevel);
				maxLevel.GetComponent<UILabel>().text = str1;
				
				description.GetComponent<UILabel>().text = prop.description;
				
				string str2;
                // Props 1022 and 1023 use a different unit suffix from all other props; the same
                // split is repeated for the next value and in SetPropInfo.
                if ( id == 1022 || id == 1023)
				{
					str2 =  string.Format("{0}分", pair.Value);
				}
				else
				{
					str2 = string.Format("{0}秒", pair.Value);
				}
				currentEffect.GetComponent<UILabel>().text = str2;

                // Example: base 10, maxLevel 5 and step 5 give 10 + 4 * 5 = 30.
                maxValue = prop.baseValue + (prop.maxLevel - 1) * addedEffect;

                // This is an exact equality test, so only a stored value equal to maxValue counts
                // as maxed.
                if (pair.Value == maxValue)
				{
					arrow.SetActive(false);
					nextEffect.SetActive(false);
					buttonSell.SetActive(false);
					buttonMax.SetActive(true);
				}
				else
				{
					arrow.SetActive(true);
					nextEffect.SetActive(true);
					buttonSell.SetActive(true);
					buttonMax.SetActive(false);
					
					string str3;
                    if (id == 1022 || id == 1023)
					{
						str3 =  string.Format("{0}分", nextLevelEffect);
					}
					else
					{
						str3 = string.Format("{0}秒", nextLevelEffect);
					}
                    nextEffect.GetComponent<UILabel>().text = str3;
				}
				
				UISprite money = GenericHelper.FindChildWidgetByName<UISprite>(buttonSell, "money", true);
		        if ( money )
		        {
					money.spriteName = prop.buyingSpriteName;
		        }
				
				// buyingType 0 is a flat price; any other type scales with level, so amount 100 at
				// level 3 costs 300.
				if (prop.buyingType == 0)
				{
					price = prop.buyingAmount;
				}
				else
				{
					price = prop.buyingAmount * level;
				}

				UILabel priceLabel = GenericHelper.FindChildWidgetByName<UILabel>(buttonSell, "price", true);
                if ( priceLabel )
                {
                    priceLabel.text = price.ToString();
                }
				
				// Assigning the handler replaces any earlier one, so calling Init again does not
				// stack clicks.
				UIEventListener.Get(buttonSell).onClick = OnUpgradeProp;
				
				break;
			}
		}
	}
	
	private void OnUpgradeProp (GameObject go)
	{
		// buyingType 0 pays in diamonds and any other type in gold, matching how Init chose the
		// price.
		if ( buyingType == 0 )
		{
			if ( GameDataMng.UserInfo.Diamond >= price )
			{
				UserInfoUtil.UseDiamond(price);
                // SetPropInfo writes the new value into propList before Save, so the saved data
                // includes the upgrade.
                SetPropInfo();
				UserInfoUtil.Save(null);
			}
			else
			{
                // When funds are short, finds the message-box host by name under the main-menu
                // portrait's charge panel and shows a single-button notice.
                GameObject pfMainMenu_Portrait = GameObject.Find("pfMainMenu_Portrait");
                GameObject Panel_Charge = GenericHelper.FindChildByPartName(pfMainMenu_Portrait, "Panel - Charge", true);
                GameObject pfUIMessageBox = GenericHelper.FindChildByName(Panel_Charge, "Test", true);

                MessageBoxData data = new MessageBoxData();
                data.body = "钻石不足";
                data.Single = true;
                UIMessageBox.Create(pfUIMessageBox, data, null);
            }
		}
		else
		{
			if ( GameDataMng.UserInfo.Gold >= price )
			{
				UserInfoUtil.UseGold(price);
				// Keeps price equal to buyingAmount times the new level: 300 at level 3 becomes
				// 400 for level 4. Diamond prices never change here.
				price += buyingAmount;
				UILabel priceLabel = GenericHelper.FindChildWidgetByName<UILabel>(buttonSell, "price", true);
		        if ( priceLabel )
		        {
		            priceLabel.text = price.ToString();
		        }
                SetPropInfo();
				UserInfoUtil.Save(null);
			}
			else
			{
                GameObject pfMainMenu_Portrait = GameObject.Find("pfMainMenu_Portrait");
                GameObject Panel_Charge = GenericHelper.FindChildByPartName(pfMainMenu_Portrait, "Panel - Charge", true);
                GameObject pfUIMessageBox = GenericHelper.FindChildByName(Panel_Charge, "Test", true);

                MessageBoxData data = new MessageBoxData();
                data.body = "金币不足";
                data.Single = true;
                UIMessageBox.Create(pfUIMessageBox, data, null);
			}
		}
	}

    private void SetPropInfo()
    {
        // Leaves and re-enters the shared common panel after the spend.
        UIStateManager.share.ShowCommon(true);
        // Both labels are built from nextLevelEffect before it is advanced below. Example: stored
        // 20, step 5, so nextLevelEffect is 25; the row then shows 25 as current and 30 as next,
        // propList gets 25, and nextLevelEffect becomes 30.
        string str, str1;
        if (id == 1022 || id == 1023)
        {
            str = string.Format("{0}分", nextLevelEffect);
            str1 = string.Format("{0}分", nextLevelEffect + addedEffect);
        }
        else
        {
            str = string.Format("{0}秒", nextLevelEffect);
            str1 = string.Format("{0}秒", nextLevelEffect + addedEffect);
        }

        // The comparison runs before the advance, so buying the value equal to maxValue swaps the
        // sell button for the max marker.
        if (nextLevelEffect == maxValue)
        {
            arrow.SetActive(false);
            nextEffect.SetActive(false);
            buttonSell.SetActive(false);
            buttonMax.SetActive(true);
        }
        else
        {
            arrow.SetActive(true);
            nextEffect.SetActive(true);
            buttonSell.SetActive(true);
            buttonMax.SetActive(false);
        }

        currentEffect.GetComponent<UILabel>().text = str;
        nextEffect.GetComponent<UILabel>().text = str1;

        // Raising level here keeps the gold price update in OnUpgradeProp in step with the level.
        level = level + 1;

        GameDataMng.UserInfo.propList[id] = nextLevelEffect;
        nextLevelEffect += addedEffect;

        string str2 = string.Format("LV.{0}", level);
        currentLevel.GetComponent<UILabel>().text = str2;

    }
}
