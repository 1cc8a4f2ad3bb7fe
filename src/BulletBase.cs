/*
 * Base projectile component; getWeaponConfig is an empty hook that subclasses override to take
 * WeaponData.
 */
using UnityEngine;

[AddComponentMenu("Props/Bullet Base")]
public class BulletBase : MonoBehaviour
{
    public BulletBase()
    {
    
    }
    /**
     所有子弹类的父类，提供一个虚方法，
     负责接收武器数据
     */
    public virtual void getWeaponConfig(WeaponData wd)
    {
    
    
    
    }


}
