/*
 * Keeps the player's shield charges and the active shield. EquipShield spends a charge and starts
 * a timer of m_shieldTimeout seconds (18 by default). Update removes the shield once the timer
 * expires, and DischargeShield ends it early without returning the charge.
 */
using UnityEngine;

[AddComponentMenu("Manager/Player Manager")]
public class PlayerManager : MonoBehaviour {
    public static PlayerManager instance { get; set; }
    
    private int d_didUseJeep;
    public int didUseJeep
    {
        get { return d_didUseJeep; }
        set { d_didUseJeep = value; }
    }
    
    private int d_didUseMotor = 1;
    public int didUseMotor
    {
        get { return d_didUseMotor; }
        set { d_didUseMotor = value; }
    }
    
    public GameObject m_prefabShield;
    private GameObject d_shield;
    
    private bool d_usingShield;
    public bool usingShield
    {
        get { return d_usingShield; }
        set { d_usingShield = value; }
    }
    
    public float m_shieldTimeout = 18.0f;
    private float d_shieldEquipedTime = -10.0f;
    
    private int d_numberOfShield = 10;
    public int numberOfShield 
    {
        get { return d_numberOfShield; }
        // Clamped at zero, so setting -3 stores 0.
        set { d_numberOfShield = Mathf.Max(value, 0); }
    }

    private void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // 防护盾
        if (d_usingShield && Time.time > d_shieldEquipedTime + m_shieldTimeout)
        {
            d_usingShield = false;
            Destroy(d_shield);
        }
    }
    
    public void EquipShield(Transform slot)
    {
        if (d_numberOfShield > 0)
        {
            // An existing shield object is reused, so equipping again only restarts the timer.
            // Equipping at 10 s and again at 20 s makes the shield expire after 38 s.
            if (d_shield == null)
            {
                d_shield = Instantiate(m_prefabShield, slot.position, slot.rotation) as GameObject;
                // Parenting the shield to slot makes it follow the slot's movement.
                d_shield.transform.parent = slot;
            }
            d_numberOfShield--;
            d_usingShield = true;
            d_shieldEquipedTime = Time.time;
        }
    }
    
    public void DischargeShield()
    {
        if (d_shield != null)
        {
            Destroy(d_shield);
        }
        d_usingShield = false;
    }
}
