/*
 * Holds the player's progress in one instance that survives scene loads and is reached through
 * ins; Awake keeps the first instance and destroys later copies. Fields other than Gold, Gem and
 * level change without any event, so code that shows them must refresh itself. The level property
 * reads and writes the serialized rank field.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using BRITEVEX.DB;

/// <summary>
/// The player's state for the whole run, kept across scenes. Levels and rank are 1-based. Setting
/// Gold or Gem raises its changed event; raising level raises OnRankUp.
/// </summary>
public class Perloader : MonoBehaviour
{
    public static Perloader ins;
    public string Name = "Player";
    public bool isFake;
    public string versionBuild = "1.0";
    public ScreenFirst screenFirst;
    public bool isPushEventMenu;
    public bool isPushEventBattle;
    [SerializeField] private int gold = 1000;
    [SerializeField] private int gem = 20;
    [SerializeField] private int rank = 1;
    public int GoldAll;
    public int Card = 1;
    public int Exp;
    public int indexHero;
    /// <summary>
    /// Tutorial flags, with 0 meaning not done; GameManager reads entries 1 and 4.
    /// </summary>
    public int[] Tutorials = new int[5];
    public int tutorialChooseWeapon;
    /// <summary>
    /// CheckWeaponIdle loads this as Resources/Weapon/&lt;name&gt;, so it must name an existing
    /// Weapon asset.
    /// </summary>
    public string hero1WeaponChoose = "WP0";
    public List<string> listWeaponHero1 = new List<string> { "WP0", "WP1.1Lv1" };
    public int levelHealth = 1;
    public int levelWeapon1 = 1;
    public int levelWeapon2 = 1;
    public int levelArmor = 1;
    public int levelSpeed = 1;
    public int levelHealthHero2 = 1;
    public int levelWeapon1Hero2 = 1;
    public int levelWeapon2Hero2 = 1;
    public int levelArmorHero2 = 1;
    public int levelSpeedHero2 = 1;
    /// <summary>
    /// One level per skill: 17 for hero 0 and 21 for hero 1, chosen by indexHero. SkillUpgrade
    /// shows one row per entry.
    /// </summary>
    public int[] SkillLevel = new int[17];
    public int[] SkillLevelHero2 = new int[21];
    public List<SkillInfomation> skillInfomations = new List<SkillInfomation>();
    public int numberTurnTour = 6;
    public int watchVideoTour;
    public int InvestmentType;
    public string TimeLeftInvestment;
    public UnityEvent OnRankUp = new UnityEvent();
    public UnityEvent OnGoldChanged = new UnityEvent();
    public UnityEvent OnGemChanged = new UnityEvent();

    public int Gold
    {
        get { return gold; }
        // Fires even when the value is unchanged, so Gold = Gold still notifies.
        set
        {
            gold = value;
            OnGoldChanged.Invoke();
        }
    }

    public int Gem
    {
        get { return gem; }
        set
        {
            gem = value;
            OnGemChanged.Invoke();
        }
    }

    public int level
    {
        get { return rank; }
        set
        {
            // Only a rise fires OnRankUp: 2 to 4 fires it once, while 4 to 2 or 4 to 4 fires
            // nothing.
            bool isRankUp = value > rank;
            rank = value;
            if (isRankUp)
                OnRankUp.Invoke();
        }
    }

    private void Awake()
    {
        if (ins == null)
        {
            ins = this;
            DontDestroyOnLoad(gameObject);
        }
        else
            Destroy(gameObject);
    }
}
