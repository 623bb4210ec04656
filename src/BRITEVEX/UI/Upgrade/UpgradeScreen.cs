/*
 * Drives an upgrade menu where the selected hero's five stats (health, two weapons, armor, speed)
 * are raised one level at a time by spending gold. All persistent state (rank, experience, gold,
 * per-stat levels for both heroes, tutorial flags) lives on the shared Perloader.ins object; this
 * screen reads it and writes back gold and stat levels. Show runs Init to fill the texts, sliders
 * and CharacterUpgrade rows, then sets the tutorial state and calls base.Show. Each buy handler
 * checks a rank-based cap, then the 50-level limit and gold, and then refreshes only its own row,
 * slider and text. A gold-changed listener, chosen by Perloader.ins.indexHero, keeps the buy
 * buttons' interactable state in line with current gold.
 */
using BRITEVEX.Contans;
using BRITEVEX.DB;
using BRITEVEX.UISystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace BRITEVEX.UI.Upgrade
{
    /// <summary>
    /// Screen hosting the character, skill, weapon, weapon-upgrade and weapon-list tabs; every
    /// branch keys off Perloader.ins.indexHero, where 0 and 1 are the only values handled and any
    /// other value leaves the stat widgets untouched.
    /// </summary>
    public class UpgradeScreen : UISystemScreen
    {
        [SerializeField] Button settingbtn;
        /// <summary>
        /// Per-level stat tables, one per hero, read at index level - 1, so stat level 1 maps to
        /// element 0; the last element is the top value that every slider is divided by, and its
        /// index is also where next-level lookups stop.
        /// </summary>
        [SerializeField] HeroDB[] hero1DB;
        [SerializeField] HeroDB[] hero2DB;
        /// <summary>
        /// Each slider shows current value divided by the last table entry, so a stat at its final
        /// table level shows 1.
        /// </summary>
        [SerializeField] Slider sliderExp;
        [SerializeField] Slider sliderAttack;
        [SerializeField] Slider sliderHealth;
        [SerializeField] Slider sliderShield;
        [SerializeField] Slider sliderMove;
        [SerializeField] TextMeshProUGUI levelTxt;
        [SerializeField] TextMeshProUGUI attackTxt;
        [SerializeField] TextMeshProUGUI healthTxt;
        [SerializeField] TextMeshProUGUI shieldTxt;
        [SerializeField] TextMeshProUGUI moveTxt;
        /// <summary>
        /// The five content panels; the toggle handlers and Show keep exactly one of them active at
        /// a time.
        /// </summary>
        [SerializeField] GameObject frameCharacter;
        [SerializeField] GameObject frameSkill;
        [SerializeField] GameObject frameWeapon;
        [SerializeField] GameObject frameUpgradeWeapon;
        [SerializeField] GameObject frameListWeapon;
        /// <summary>
        /// Tab toggles; each one's listener acts only on its own on-transition.
        /// </summary>
        [SerializeField] Toggle isCharacter;
        [SerializeField] Toggle isSkill;
        [SerializeField] Toggle isWeapon;
        [SerializeField] Toggle isUpgradeWeapon;
        [SerializeField] Toggle isListWeapon;
        /// <summary>
        /// Rows that receive (level, current value, gain to next level) through SetInit each time a
        /// stat changes.
        /// </summary>
        [SerializeField] CharacterUpgrade healthUpgrade;
        [SerializeField] CharacterUpgrade weapon1Upgrade;
        [SerializeField] CharacterUpgrade weapon2Upgrade;
        [SerializeField] CharacterUpgrade armorUpgrade;
        [SerializeField] CharacterUpgrade speedUpgrade;
        /// <summary>
        /// Buy buttons shared by both heroes; which hero's levels and gold table they act on is
        /// decided at click time from indexHero.
        /// </summary>
        [SerializeField] Button btnBuyHealth;
        [SerializeField] Button btnBuyWeapon1;
        [SerializeField] Button btnBuyWeapon2;
        [SerializeField] Button btnBuyArmor;
        [SerializeField] Button btnBuySpeed;
        /// <summary>
        /// Second entry point to OnHealth, used alongside the upgrade tutorial; it runs the same
        /// purchase path as btnBuyHealth.
        /// </summary>
        [SerializeField] Button btnBuyHealthTutorial;
        /// <summary>
        /// Hero portraits indexed by indexHero: element 0 for hero 0, element 1 for hero 1.
        /// </summary>
        [SerializeField] GameObject[] imgHero;
        /// <summary>
        /// Skill tab controller, refreshed at the end of each Init call.
        /// </summary>
        [SerializeField] SkillUpgrade skillUprade;
        public TutorialUpgrade tutorial;
        [SerializeField] FrameUpgradeWeapon FrameUpgrade;
        [SerializeField] FrameWeapon FrameWeapon;
        /// <summary>
        /// Played at the end of every buy handler that was not stopped by the rank-cap check.
        /// </summary>
        [SerializeField] ParticleSystem partiUpgradeCharacter;
        /// <summary>
        /// Only used for hero 0 when the hero panel has been shown.
        /// </summary>
        [SerializeField] CheckWeaponIdle hero1Idle;
        [SerializeField] GameObject panelHero;
        /// <summary>
        /// Wires every button and toggle once; the listeners stay attached for the object's
        /// lifetime, and Start does not set which tab is visible.
        /// </summary>
        private void Start()
        {
            settingbtn.onClick.AddListener(OnSetting);
            btnBuyHealth.onClick.AddListener(OnHealth);
            btnBuyHealthTutorial.onClick.AddListener(OnHealth);
            btnBuyWeapon1.onClick.AddListener(OnWeapon1);
            btnBuyWeapon2.onClick.AddListener(OnWeapon2);
            btnBuyArmor.onClick.AddListener(OnArmor);
            btnBuySpeed.onClick.AddListener(OnSpeed);
            // Each tab listener ignores the off event so that a toggle turning off never hides
            // panels; the toggle that turns on sets the full five-panel layout by itself.
            isCharacter.onValueChanged.AddListener((bool on) =>
            {
                if (on)
                {
                    frameCharacter.SetActive(true);
                    frameSkill.SetActive(false);
                    frameWeapon.SetActive(false);
                    frameListWeapon.SetActive(false);
                    frameUpgradeWeapon.SetActive(false);
                }
            });
            isSkill.onValueChanged.AddListener((bool on) =>
            {
                if (on)
                {
                    frameCharacter.SetActive(false);
                    frameSkill.SetActive(true);
                    frameWeapon.SetActive(false);
                    frameListWeapon.SetActive(false);
                    frameUpgradeWeapon.SetActive(false);
                }
            });
            isWeapon.onValueChanged.AddListener((bool on) =>
            {
                if (on)
                {
                    frameCharacter.SetActive(false);
                    frameSkill.SetActive(false);
                    frameWeapon.SetActive(true);
                    frameListWeapon.SetActive(false);
                    frameUpgradeWeapon.SetActive(false);
                }
            });
            isUpgradeWeapon.onValueChanged.AddListener((bool on) =>
            {
                if (on)
                {
                    frameCharacter.SetActive(false);
                    frameSkill.SetActive(false);
                    frameWeapon.SetActive(false);
                    frameListWeapon.SetActive(false);
                    frameUpgradeWeapon.SetActive(true);
                }
            });
            isListWeapon.onValueChanged.AddListener((bool on) =>
            {
                if (on)
                {
                    frameCharacter.SetActive(false);
                    frameSkill.SetActive(false);
                    frameWeapon.SetActive(false);
                    frameListWeapon.SetActive(true);
                    frameUpgradeWeapon.SetActive(false);
                }
            });
        }

        /// <summary>
        /// Init runs before base.Show so texts, sliders and button states are already current when
        /// the screen appears.
        /// </summary>
        public override void Show()
        {
            Init();
            // Tutorials[4] == 0 means the upgrade tutorial is pending; OnHealth sets it to 1, so
            // the tutorial is shown until the first health purchase attempt.
            if (Perloader.ins.Tutorials[4] == 0)
            {
                tutorial.Show();
            }
            else
            {
                tutorial.Hide();
            }
            // With tutorialChooseWeapon == 1 the weapon panel is forced open over any tab
            // selection, and the second tutorial step is shown in addition to whatever the check
            // above decided.
            if(Perloader.ins.tutorialChooseWeapon == 1)
            {
                tutorial.Show2();
                frameCharacter.SetActive(false);
                frameSkill.SetActive(false);
                frameWeapon.SetActive(true);
                frameListWeapon.SetActive(false);
                frameUpgradeWeapon.SetActive(false);
            }    
            base.Show();
        }

        /// <summary>
        /// Subscribes the gold listener that matches the hero selected at enable time: UpdateButton
        /// for hero 0, UpdateButton2 for hero 1, none for any other index.
        /// </summary>
        private void OnEnable()
        {
            if (Perloader.ins.indexHero == 0)
            {
                Perloader.ins.OnGoldChanged.AddListener(UpdateButton);
            }
            else if (Perloader.ins.indexHero == 1)
            {
                Perloader.ins.OnGoldChanged.AddListener(UpdateButton2);
            }
        }
        /// <summary>
        /// Removes the listener chosen from indexHero as it is now, mirroring OnEnable;
        /// RemoveListener only takes off a handler if that same handler had been added.
        /// </summary>
        private void OnDisable()
        {
            if (Perloader.ins.indexHero == 0)
            {
                Perloader.ins.OnGoldChanged.RemoveListener(UpdateButton);
            }
            else if (Perloader.ins.indexHero == 1)
            {
                Perloader.ins.OnGoldChanged.RemoveListener(UpdateButton2);
            }
        }
        /// <summary>
        /// Rebuilds the whole stat view from Perloader.ins. Every stat level is a 1-based index
        /// into the hero table, so each level must be between 1 and the table length or the lookups
        /// go out of range.
        /// </summary>
        void Init()
        {
            // Only the portrait for the current hero is left active.
            if (Perloader.ins.indexHero == 0)
            {
                imgHero[0].SetActive(true);
                imgHero[1].SetActive(false);
            }
            else if (Perloader.ins.indexHero == 1)
            {
                imgHero[0].SetActive(false);
                imgHero[1].SetActive(true);
            }



            // Rank name and experience both index by level - 1; e.g. at rank 3 with Exp 40 and
            // ExpLevel[2] = 200, the bar shows 40 / 200 = 0.2.
            levelTxt.text = CONSTANTS.NameLevel[Perloader.ins.level - 1];
            sliderExp.value = (float)Perloader.ins.Exp / (float)CONSTANTS.ExpLevel[Perloader.ins.level - 1];
            if (Perloader.ins.indexHero == 0)
            {
                // Attack combines both weapons: damage at the weapon-1 level plus damage2 at the
                // weapon-2 level, divided by the sum of both values in the last table entry.
                sliderAttack.value = (hero1DB[Perloader.ins.levelWeapon1 - 1].damage + hero1DB[Perloader.ins.levelWeapon2 - 1].damage2) / (hero1DB[hero1DB.Length - 1].damage + hero1DB[hero1DB.Length - 1].damage2);
                sliderHealth.value = (hero1DB[Perloader.ins.levelHealth - 1].health) / (hero1DB[hero1DB.Length - 1].health);
                sliderShield.value = hero1DB[Perloader.ins.levelArmor - 1].isDef / hero1DB[hero1DB.Length - 1].isDef;
                sliderMove.value = hero1DB[Perloader.ins.levelSpeed - 1].moveSpeed / hero1DB[hero1DB.Length - 1].moveSpeed;
                // The attack text shows the same combined damage rounded up with Mathf.Ceil, while
                // the other texts print the table value as it is.
                attackTxt.text = Mathf.Ceil(hero1DB[Perloader.ins.levelWeapon1 - 1].damage + hero1DB[Perloader.ins.levelWeapon2 - 1].damage2).ToString();
                healthTxt.text = hero1DB[Perloader.ins.levelHealth - 1].health.ToString();
                shieldTxt.text = hero1DB[Perloader.ins.levelArmor - 1].isDef.ToString();
                moveTxt.text = hero1DB[Perloader.ins.levelSpeed - 1].moveSpeed.ToString();
                // Gain to next level is table[level].x - table[level - 1].x; at the last level
                // (level == Length) the last entry stands in for the next one, so the gain is 0,
                // e.g. with 50 entries at level 50 it is hero1DB[49].health - hero1DB[49].health.
                healthUpgrade.SetInit(Perloader.ins.levelHealth, hero1DB[Perloader.ins.levelHealth - 1].health, (Perloader.ins.levelHealth == hero1DB.Length ? hero1DB[hero1DB.Length - 1].health : hero1DB[Perloader.ins.levelHealth].health) - hero1DB[Perloader.ins.levelHealth - 1].health);
                weapon1Upgrade.SetInit(Perloader.ins.levelWeapon1, hero1DB[Perloader.ins.levelWeapon1 - 1].damage, (Perloader.ins.levelWeapon1 == hero1DB.Length ? hero1DB[hero1DB.Length - 1].damage : hero1DB[Perloader.ins.levelWeapon1].damage) - hero1DB[Perloader.ins.levelWeapon1 - 1].damage);
                weapon2Upgrade.SetInit(Perloader.ins.levelWeapon2, hero1DB[Perloader.ins.levelWeapon2 - 1].damage2, (Perloader.ins.levelWeapon2 == hero1DB.Length ? hero1DB[hero1DB.Length - 1].damage2 : hero1DB[Perloader.ins.levelWeapon2].damage2) - hero1DB[Perloader.ins.levelWeapon2 - 1].damage2);
                armorUpgrade.SetInit(Perloader.ins.levelArmor, hero1DB[Perloader.ins.levelArmor - 1].isDef, (Perloader.ins.levelArmor == hero1DB.Length ? hero1DB[hero1DB.Length - 1].isDef : hero1DB[Perloader.ins.levelArmor].isDef) - hero1DB[Perloader.ins.levelArmor - 1].isDef);
                speedUpgrade.SetInit(Perloader.ins.levelSpeed, hero1DB[Perloader.ins.levelSpeed - 1].moveSpeed, (Perloader.ins.levelSpeed == hero1DB.Length ? hero1DB[hero1DB.Length - 1].moveSpeed : hero1DB[Perloader.ins.levelSpeed].moveSpeed) - hero1DB[Perloader.ins.levelSpeed - 1].moveSpeed);
                // Button states are refreshed after the rows so the screen reflects the current
                // gold.
                UpdateButton();

            }
            else if (Perloader.ins.indexHero == 1)
            {
                // Same layout as the hero 0 branch, but using hero2DB and the Hero2 level fields;
                // the rank text and experience bar above are shared by both heroes.
                sliderAttack.value = (hero2DB[Perloader.ins.levelWeapon1Hero2 - 1].damage + hero2DB[Perloader.ins.levelWeapon2Hero2 - 1].damage2) / (hero2DB[hero2DB.Length - 1].damage + hero2DB[hero2DB.Length - 1].damage2);
                sliderHealth.value = (hero2DB[Perloader.ins.levelHealthHero2 - 1].health) / (hero2DB[hero2DB.Length - 1].health);
                sliderShield.value = hero2DB[Perloader.ins.levelArmorHero2 - 1].isDef / hero2DB[hero2DB.Length - 1].isDef;
                sliderMove.value = hero2DB[Perloader.ins.levelSpeedHero2 - 1].moveSpeed / hero2DB[hero2DB.Length - 1].moveSpeed;
                attackTxt.text = Mathf.Ceil(hero2DB[Perloader.ins.levelWeapon1Hero2 - 1].damage + hero2DB[Perloader.ins.levelWeapon2Hero2 - 1].damage2).ToString();
                healthTxt.text = hero2DB[Perloader.ins.levelHealthHero2 - 1].health.ToString();
                shieldTxt.text = hero2DB[Perloader.ins.levelArmorHero2 - 1].isDef.ToString();
                moveTxt.text = hero2DB[Perloader.ins.levelSpeedHero2 - 1].moveSpeed.ToString();
                healthUpgrade.SetInit(Perloader.ins.levelHealthHero2, hero2DB[Perloader.ins.levelHealthHero2 - 1].health, (Perloader.ins.levelHealthHero2 == hero2DB.Length ? hero2DB[hero2DB.Length - 1].health : hero2DB[Perloader.ins.levelHealthHero2].health) - hero2DB[Perloader.ins.levelHealthHero2 - 1].health);
                weapon1Upgrade.SetInit(Perloader.ins.levelWeapon1Hero2, hero2DB[Perloader.ins.levelWeapon1Hero2 - 1].damage, (Perloader.ins.levelWeapon1Hero2 == hero2DB.Length ? hero2DB[hero2DB.Length - 1].damage : hero2DB[Perloader.ins.levelWeapon1Hero2].damage) - hero2DB[Perloader.ins.levelWeapon1Hero2 - 1].damage);
                weapon2Upgrade.SetInit(Perloader.ins.levelWeapon2Hero2, hero2DB[Perloader.ins.levelWeapon2Hero2 - 1].damage2, (Perloader.ins.levelWeapon2Hero2 == hero2DB.Length ? hero2DB[hero2DB.Length - 1].damage2 : hero2DB[Perloader.ins.levelWeapon2Hero2].damage2) - hero2DB[Perloader.ins.levelWeapon2Hero2 - 1].damage2);
                armorUpgrade.SetInit(Perloader.ins.levelArmorHero2, hero2DB[Perloader.ins.levelArmorHero2 - 1].isDef, (Perloader.ins.levelArmorHero2 == hero2DB.Length ? hero2DB[hero2DB.Length - 1].isDef : hero2DB[Perloader.ins.levelArmorHero2].isDef) - hero2DB[Perloader.ins.levelArmorHero2 - 1].isDef);
                speedUpgrade.SetInit(Perloader.ins.levelSpeedHero2, hero2DB[Perloader.ins.levelSpeedHero2 - 1].moveSpeed, (Perloader.ins.levelSpeedHero2 == hero2DB.Length ? hero2DB[hero2DB.Length - 1].moveSpeed : hero2DB[Perloader.ins.levelSpeedHero2].moveSpeed) - hero2DB[Perloader.ins.levelSpeedHero2 - 1].moveSpeed);
                // Hero 1 button states use the goldHero2 cost table.
                UpdateButton2();

            }
            // The skill tab is refreshed on every Init, whichever hero is selected.
            skillUprade.Init();
        }

        /// <summary>
        /// Enables each hero 0 buy button only when gold covers the cost of that stat's next level.
        /// The cost of going from level L to L + 1 is goldHero1[L - 1], so level 1 reads element 0.
        /// </summary>
        void UpdateButton()
        {
            // At level 50 or above the button is skipped, so its interactable state stays as it
            // was.
            if (Perloader.ins.levelHealth < 50)
            {
                // For example, with levelHealth 4 the button is enabled only if Gold >=
                // goldHero1[3].
                if (Perloader.ins.Gold < CONSTANTS.goldHero1[Perloader.ins.levelHealth - 1])
                {
                    btnBuyHealth.interactable = false;
                }
                else
                {
                    btnBuyHealth.interactable = true;
                }
            }
            if (Perloader.ins.levelWeapon1 < 50)
            {
                if (Perloader.ins.Gold < CONSTANTS.goldHero1[Perloader.ins.levelWeapon1 - 1])
                {
                    btnBuyWeapon1.interactable = false;
                }
                else
                {
                    btnBuyWeapon1.interactable = true;
                }
            }
            if (Perloader.ins.levelWeapon2 < 50)
            {
                if (Perloader.ins.Gold < CONSTANTS.goldHero1[Perloader.ins.levelWeapon2 - 1])
                {
                    btnBuyWeapon2.interactable = false;
                }
                else
                {
                    btnBuyWeapon2.interactable = true;
                }
            }
            if (Perloader.ins.levelArmor < 50)
            {
                if (Perloader.ins.Gold < CONSTANTS.goldHero1[Perloader.ins.levelArmor - 1])
                {
                    btnBuyArmor.interactable = false;
                }
                else
                {
                    btnBuyArmor.interactable = true;
                }
            }
            if (Perloader.ins.levelSpeed < 50)
            {
                if (Perloader.ins.Gold < CONSTANTS.goldHero1[Perloader.ins.levelSpeed - 1])
                {
                    btnBuySpeed.interactable = false;
                }
                else
                {
                    btnBuySpeed.interactable = true;
                }
            }
        }
        /// <summary>
        /// Hero 1 counterpart of UpdateButton: same buttons, but the Hero2 level fields and the
        /// goldHero2 cost table.
        /// </summary>
        void UpdateButton2()
        {
            if (Perloader.ins.levelHealthHero2 < 50)
            {
                if (Perloader.ins.Gold < CONSTANTS.goldHero2[Perloader.ins.levelHealthHero2 - 1])
                {
                    btnBuyHealth.interactable = false;
                }
                else
                {
                    btnBuyHealth.interactable = true;
                }
            }
            if (Perloader.ins.levelWeapon1Hero2 < 50)
            {
                if (Perloader.ins.Gold < CONSTANTS.goldHero2[Perloader.ins.levelWeapon1Hero2 - 1])
                {
                    btnBuyWeapon1.interactable = false;
                }
                else
                {
                    btnBuyWeapon1.interactable = true;
                }
            }
            if (Perloader.ins.levelWeapon2Hero2 < 50)
            {
                if (Perloader.ins.Gold < CONSTANTS.goldHero2[Perloader.ins.levelWeapon2Hero2 - 1])
                {
                    btnBuyWeapon2.interactable = false;
                }
                else
                {
                    btnBuyWeapon2.interactable = true;
                }
            }
            if (Perloader.ins.levelArmorHero2 < 50)
            {
                if (Perloader.ins.Gold < CONSTANTS.goldHero2[Perloader.ins.levelArmorHero2 - 1])
                {
                    btnBuyArmor.interactable = false;
                }
                else
                {
                    btnBuyArmor.interactable = true;
                }
            }
            if (Perloader.ins.levelSpeedHero2 < 50)
            {
                if (Perloader.ins.Gold < CONSTANTS.goldHero2[Perloader.ins.levelSpeedHero2 - 1])
                {
                    btnBuySpeed.interactable = false;
                }
                else
                {
                    btnBuySpeed.interactable = true;
                }
            }
        }
        /// <summary>
        /// Buys one health level for the current hero: tutorial step, then the rank cap, then the
        /// 50-level limit and gold, then a row refresh; returns early only at the rank cap.
        /// </summary>
        void OnHealth()
        {
            // The tutorial is closed and marked done before any check, so a click that is then
            // blocked by the rank cap or by gold still completes it.
            if (Perloader.ins.Tutorials[4] == 0)
            {
                tutorial.Hide();
                Perloader.ins.Tutorials[4] = 1;
            }
            // The flag has to be written before branching on the hero because both the hero 0 and
            // hero 1 branches can return early.
            if (Perloader.ins.indexHero == 0)
            {
                // Rank cap: below rank 16 a stat may be bought while its level is at most rank *
                // 2; e.g. at rank 5 buying works up to level 10, so the highest reachable level is
                // 11, and at level 11 the notice is shown instead.
                if (Perloader.ins.level < 16)
                {
                    if (Perloader.ins.levelHealth > Perloader.ins.level * 2)
                    {
                        ShowNoti();
                        return;
                    }
                }
                else
                {
                    // From rank 16 the cap is rank * 5, e.g. 16 * 5 = 80, which is above the
                    // 50-level limit checked next.
                    if (Perloader.ins.levelHealth > Perloader.ins.level * 5)
                    {
                        ShowNoti();
                        return;
                    }
                }


                // Gold is spent and the level raised only below level 50 and only when gold covers
                // goldHero1[level - 1].
                if (Perloader.ins.levelHealth < 50)
                {
                    if (Perloader.ins.Gold >= CONSTANTS.goldHero1[Perloader.ins.levelHealth - 1])
                    {
                        // Gold is reduced before levelHealth is raised because the cost index is
                        // read from the level before the increment.
                        Perloader.ins.Gold -= CONSTANTS.goldHero1[Perloader.ins.levelHealth - 1];
                        Perloader.ins.levelHealth++;
                    }
                    else
                    {
                        // When gold falls short the button is only disabled here; the refresh
                        // below still runs with the unchanged level.
                        btnBuyHealth.interactable = false;
                    }
                }
                // Runs whether or not a purchase happened, so the row, slider and text always show
                // the stored level.
                healthUpgrade.SetInit(Perloader.ins.levelHealth, hero1DB[Perloader.ins.levelHealth - 1].health, (Perloader.ins.levelHealth == hero1DB.Length ? hero1DB[hero1DB.Length - 1].health : hero1DB[Perloader.ins.levelHealth].health) - hero1DB[Perloader.ins.levelHealth - 1].health);
                // Only the health slider and text change; the other stats are untouched by this
                // purchase.
                sliderHealth.value = (hero1DB[Perloader.ins.levelHealth - 1].health) / (hero1DB[hero1DB.Length - 1].health);
                healthTxt.text = hero1DB[Perloader.ins.levelHealth - 1].health.ToString();
            }
            else if (Perloader.ins.indexHero == 1)
            {
                // Hero 1 applies the same rank cap to levelHealthHero2.
                if (Perloader.ins.level < 16)
                {
                    if (Perloader.ins.levelHealthHero2 > Perloader.ins.level * 2)
                    {
                        ShowNoti();
                        return;
                    }
                }
                else
                {
                    if (Perloader.ins.levelHealthHero2 > Perloader.ins.level * 5)
                    {
                        ShowNoti();
                        return;
                    }
                }


                // Hero 1 spends from the shared Gold using the goldHero2 costs.
                if (Perloader.ins.levelHealthHero2 < 50)
                {
                    if (Perloader.ins.Gold >= CONSTANTS.goldHero2[Perloader.ins.levelHealthHero2 - 1])
                    {
                        Perloader.ins.Gold -= CONSTANTS.goldHero2[Perloader.ins.levelHealthHero2 - 1];
                        Perloader.ins.levelHealthHero2++;
                    }
                    else
                    {
                        btnBuyHealth.interactable = false;
                    }
                }
                // Hero 1 refresh, read from hero2DB at the new level.
                healthUpgrade.SetInit(Perloader.ins.levelHealthHero2, hero2DB[Perloader.ins.levelHealthHero2 - 1].health, (Perloader.ins.levelHealthHero2 == hero2DB.Length ? hero2DB[hero2DB.Length - 1].health : hero2DB[Perloader.ins.levelHealthHero2].health) - hero2DB[Perloader.ins.levelHealthHero2 - 1].health);
                sliderHealth.value = (hero2DB[Perloader.ins.levelHealthHero2 - 1].health) / (hero2DB[hero2DB.Length - 1].health);
                healthTxt.text = hero2DB[Perloader.ins.levelHealthHero2 - 1].health.ToString();
            }
            // The effect plays on every path that reaches this point, including the cases where
            // the level limit or gold stopped the purchase.
            partiUpgradeCharacter.Play();

        }
        /// <summary>
        /// Same flow as OnHealth for weapon 1, without the tutorial step; the cost comes from the
        /// weapon 1 level, but the refresh redraws the combined attack.
        /// </summary>
        void OnWeapon1()
        {
            if (Perloader.ins.indexHero == 0)
            {
                if (Perloader.ins.level < 16)
                {
                    if (Perloader.ins.levelWeapon1 > Perloader.ins.level * 2)
                    {
                        ShowNoti();
                        return;
                    }
                }
                else
                {
                    if (Perloader.ins.levelWeapon1 > Perloader.ins.level * 5)
                    {
                        ShowNoti();
                        return;
                    }
                }

                // The gold check is done again here even though UpdateButton already disables the
                // button when gold is short, so gold is never spent below the cost.
                if (Perloader.ins.levelWeapon1 < 50)
                {
                    if (Perloader.ins.Gold >= CONSTANTS.goldHero1[Perloader.ins.levelWeapon1 - 1])
                    {
                        Perloader.ins.Gold -= CONSTANTS.goldHero1[Perloader.ins.levelWeapon1 - 1];
                        Perloader.ins.levelWeapon1++;

                    }
                    else
                    {
                        btnBuyWeapon1.interactable = false;
                    }
                }
                // Both the slider and the attack text add the unchanged weapon 2 value to the new
                // weapon 1 value.
                weapon1Upgrade.SetInit(Perloader.ins.levelWeapon1, hero1DB[Perloader.ins.levelWeapon1 - 1].damage, (Perloader.ins.levelWeapon1 == hero1DB.Length ? hero1DB[hero1DB.Length - 1].damage : hero1DB[Perloader.ins.levelWeapon1].damage) - hero1DB[Perloader.ins.levelWeapon1 - 1].damage);
                sliderAttack.value = (hero1DB[Perloader.ins.levelWeapon1 - 1].damage + hero1DB[Perloader.ins.levelWeapon2 - 1].damage2) / (hero1DB[hero1DB.Length - 1].damage + hero1DB[hero1DB.Length - 1].damage2);
                attackTxt.text = Mathf.Ceil(hero1DB[Perloader.ins.levelWeapon1 - 1].damage + hero1DB[Perloader.ins.levelWeapon2 - 1].damage2).ToString();

            }
            else if (Perloader.ins.indexHero == 1)
            {
                if (Perloader.ins.level < 16)
                {
                    if (Perloader.ins.levelWeapon1Hero2 > Perloader.ins.level * 2)
                    {
                        ShowNoti();
                        return;
                    }
                }
                else
                {
                    if (Perloader.ins.levelWeapon1Hero2 > Perloader.ins.level * 5)
                    {
                        ShowNoti();
                        return;
                    }
                }

                if (Perloader.ins.levelWeapon1Hero2 < 50)
                {
                    if (Perloader.ins.Gold >= CONSTANTS.goldHero2[Perloader.ins.levelWeapon1Hero2 - 1])
                    {
                        Perloader.ins.Gold -= CONSTANTS.goldHero2[Perloader.ins.levelWeapon1Hero2 - 1];
                        Perloader.ins.levelWeapon1Hero2++;
                    }
                    else
                    {
                        btnBuyWeapon1.interactable = false;
                    }
                }
                weapon1Upgrade.SetInit(Perloader.ins.levelWeapon1Hero2, hero2DB[Perloader.ins.levelWeapon1Hero2 - 1].damage, (Perloader.ins.levelWeapon1Hero2 == hero2DB.Length ? hero2DB[hero2DB.Length - 1].damage : hero2DB[Perloader.ins.levelWeapon1Hero2].damage) - hero2DB[Perloader.ins.levelWeapon1Hero2 - 1].damage);
                sliderAttack.value = (hero2DB[Perloader.ins.levelWeapon1Hero2 - 1].damage + hero2DB[Perloader.ins.levelWeapon2Hero2 - 1].damage2) / (hero2DB[hero2DB.Length - 1].damage + hero2DB[hero2DB.Length - 1].damage2);
                attackTxt.text = Mathf.Ceil(hero2DB[Perloader.ins.levelWeapon1Hero2 - 1].damage + hero2DB[Perloader.ins.levelWeapon2Hero2 - 1].damage2).ToString();
            }
            partiUpgradeCharacter.Play();
        }
        /// <summary>
        /// Weapon 2 counterpart of OnWeapon1; it reads the damage2 column, and its cost uses the
        /// same per-level table as the other stats.
        /// </summary>
        void OnWeapon2()
        {
            if (Perloader.ins.indexHero == 0)
            {
                if (Perloader.ins.level < 16)
                {
                    if (Perloader.ins.levelWeapon2 > Perloader.ins.level * 2)
                    {
                        ShowNoti();
                        return;
                    }
                }
                else
                {
                    if (Perloader.ins.levelWeapon2 > Perloader.ins.level * 5)
                    {
                        ShowNoti();
                        return;
                    }
                }

                if (Perloader.ins.levelWeapon2 < 50)
                {
                    if (Perloader.ins.Gold >= CONSTANTS.goldHero1[Perloader.ins.levelWeapon2 - 1])
                    {
                        Perloader.ins.Gold -= CONSTANTS.goldHero1[Perloader.ins.levelWeapon2 - 1];
                        Perloader.ins.levelWeapon2++;

                    }
                    else
                    {
                        btnBuyWeapon2.interactable = false;
                    }
                }
                // The row shows damage2 at the new weapon 2 level, while the attack slider below
                // still combines it with weapon 1's damage.
                weapon2Upgrade.SetInit(Perloader.ins.levelWeapon2, hero1DB[Perloader.ins.levelWeapon2 - 1].damage2, (Perloader.ins.levelWeapon2 == hero1DB.Length ? hero1DB[hero1DB.Length - 1].damage2 : hero1DB[Perloader.ins.levelWeapon2].damage2) - hero1DB[Perloader.ins.levelWeapon2 - 1].damage2);
                sliderAttack.value = (hero1DB[Perloader.ins.levelWeapon1 - 1].damage + hero1DB[Perloader.ins.levelWeapon2 - 1].damage2) / (hero1DB[hero1DB.Length - 1].damage + hero1DB[hero1DB.Length - 1].damage2);
                attackTxt.text = Mathf.Ceil(hero1DB[Perloader.ins.levelWeapon1 - 1].damage + hero1DB[Perloader.ins.levelWeapon2 - 1].damage2).ToString();

            }
            else if (Perloader.ins.indexHero == 1)
            {
                if (Perloader.ins.level < 16)
                {
                    if (Perloader.ins.levelWeapon2Hero2 > Perloader.ins.level * 2)
                    {
                        ShowNoti();
                        return;
                    }
                }
                else
                {
                    if (Perloader.ins.levelWeapon2Hero2 > Perloader.ins.level * 5)
                    {
                        ShowNoti();
                        return;
                    }
                }

                if (Perloader.ins.levelWeapon2Hero2 < 50)
                {
                    if (Perloader.ins.Gold >= CONSTANTS.goldHero2[Perloader.ins.levelWeapon2Hero2 - 1])
                    {
                        Perloader.ins.Gold -= CONSTANTS.goldHero2[Perloader.ins.levelWeapon2Hero2 - 1];
                        Perloader.ins.levelWeapon2Hero2++;
                    }
                    else
                    {
                        btnBuyWeapon2.interactable = false;
                    }
                }
                weapon2Upgrade.SetInit(Perloader.ins.levelWeapon2Hero2, hero2DB[Perloader.ins.levelWeapon2Hero2 - 1].damage2, (Perloader.ins.levelWeapon2Hero2 == hero2DB.Length ? hero2DB[hero2DB.Length - 1].damage2 : hero2DB[Perloader.ins.levelWeapon2Hero2].damage2) - hero2DB[Perloader.ins.levelWeapon2Hero2 - 1].damage2);
                sliderAttack.value = (hero2DB[Perloader.ins.levelWeapon1Hero2 - 1].damage + hero2DB[Perloader.ins.levelWeapon2Hero2 - 1].damage2) / (hero2DB[hero2DB.Length - 1].damage + hero2DB[hero2DB.Length - 1].damage2);
                attackTxt.text = Mathf.Ceil(hero2DB[Perloader.ins.levelWeapon1Hero2 - 1].damage + hero2DB[Perloader.ins.levelWeapon2Hero2 - 1].damage2).ToString();
            }
            partiUpgradeCharacter.Play();
        }
        /// <summary>
        /// Armor upgrade with the same cap, gold and refresh steps, reading the isDef column for
        /// value, slider and text.
        /// </summary>
        void OnArmor()
        {
            if (Perloader.ins.indexHero == 0)
            {
                if (Perloader.ins.level < 16)
                {
                    if (Perloader.ins.levelArmor > Perloader.ins.level * 2)
                    {
                        ShowNoti();
                        return;
                    }
                }
                else
                {
                    if (Perloader.ins.levelArmor > Perloader.ins.level * 5)
                    {
                        ShowNoti();
                        return;
                    }
                }

                if (Perloader.ins.levelArmor < 50)
                {
                    if (Perloader.ins.Gold >= CONSTANTS.goldHero1[Perloader.ins.levelArmor - 1])
                    {
                        Perloader.ins.Gold -= CONSTANTS.goldHero1[Perloader.ins.levelArmor - 1];
                        Perloader.ins.levelArmor++;
                    }
                    else
                    {
                        btnBuyArmor.interactable = false;
                    }
                }
                // The armor row gain follows the same rule, next isDef minus current isDef, which
                // is 0 at the last table level.
                armorUpgrade.SetInit(Perloader.ins.levelArmor, hero1DB[Perloader.ins.levelArmor - 1].isDef, (Perloader.ins.levelArmor == hero1DB.Length ? hero1DB[hero1DB.Length - 1].isDef : hero1DB[Perloader.ins.levelArmor].isDef) - hero1DB[Perloader.ins.levelArmor - 1].isDef);
                sliderShield.value = hero1DB[Perloader.ins.levelArmor - 1].isDef / hero1DB[hero1DB.Length - 1].isDef;
                shieldTxt.text = hero1DB[Perloader.ins.levelArmor - 1].isDef.ToString();
            }
            else if (Perloader.ins.indexHero == 1)
            {
                if (Perloader.ins.level < 16)
                {
                    if (Perloader.ins.levelArmorHero2 > Perloader.ins.level * 2)
                    {
                        ShowNoti();
                        return;
                    }
                }
                else
                {
                    if (Perloader.ins.levelArmorHero2 > Perloader.ins.level * 5)
                    {
                        ShowNoti();
                        return;
                    }
                }

                if (Perloader.ins.levelArmorHero2 < 50)
                {
                    if (Perloader.ins.Gold >= CONSTANTS.goldHero2[Perloader.ins.levelArmorHero2 - 1])
                    {
                        Perloader.ins.Gold -= CONSTANTS.goldHero2[Perloader.ins.levelArmorHero2 - 1];
                        Perloader.ins.levelArmorHero2++;
                    }
                    else
                    {
                        btnBuyArmor.interactable = false;
                    }
                }
                armorUpgrade.SetInit(Perloader.ins.levelArmorHero2, hero2DB[Perloader.ins.levelArmorHero2 - 1].isDef, (Perloader.ins.levelArmorHero2 == hero2DB.Length ? hero2DB[hero2DB.Length - 1].isDef : hero2DB[Perloader.ins.levelArmorHero2].isDef) - hero2DB[Perloader.ins.levelArmorHero2 - 1].isDef);
                sliderShield.value = hero2DB[Perloader.ins.levelArmorHero2 - 1].isDef / hero2DB[hero2DB.Length - 1].isDef;
                shieldTxt.text = hero2DB[Perloader.ins.levelArmorHero2 - 1].isDef.ToString();
            }
            partiUpgradeCharacter.Play();
        }
        /// <summary>
        /// Speed upgrade with the same cap, gold and refresh steps, reading the moveSpeed column.
        /// </summary>
        void OnSpeed()
        {
            if (Perloader.ins.indexHero == 0)
            {
                if (Perloader.ins.level < 16)
                {
                    if (Perloader.ins.levelSpeed > Perloader.ins.level * 2)
                    {
                        ShowNoti();
                        return;
                    }
                }
                else
                {
                    if (Perloader.ins.levelSpeed > Perloader.ins.level * 5)
                    {
                        ShowNoti();
                        return;
                    }
                }

                if (Perloader.ins.levelSpeed < 50)
                {
                    if (Perloader.ins.Gold >= CONSTANTS.goldHero1[Perloader.ins.levelSpeed - 1])
                    {
                        Perloader.ins.Gold -= CONSTANTS.goldHero1[Perloader.ins.levelSpeed - 1];
                        Perloader.ins.levelSpeed++;
                    }
                    else
                    {
                        btnBuySpeed.interactable = false;
                    }
                }
                // The speed slider is normalised by the moveSpeed of the last table entry, like
                // the other stats.
                speedUpgrade.SetInit(Perloader.ins.levelSpeed, hero1DB[Perloader.ins.levelSpeed - 1].moveSpeed, (Perloader.ins.levelSpeed == hero1DB.Length ? hero1DB[hero1DB.Length - 1].moveSpeed : hero1DB[Perloader.ins.levelSpeed].moveSpeed) - hero1DB[Perloader.ins.levelSpeed - 1].moveSpeed);
                sliderMove.value = hero1DB[Perloader.ins.levelSpeed - 1].moveSpeed / hero1DB[hero1DB.Length - 1].moveSpeed;
                moveTxt.text = hero1DB[Perloader.ins.levelSpeed - 1].moveSpeed.ToString();
            }
            else if (Perloader.ins.indexHero == 1)
            {
                if (Perloader.ins.level < 16)
                {
                    if (Perloader.ins.levelSpeedHero2 > Perloader.ins.level * 2)
                    {
                        ShowNoti();
                        return;
                    }
                }
                else
                {
                    if (Perloader.ins.levelSpeedHero2 > Perloader.ins.level * 5)
                    {
                        ShowNoti();
                        return;
                    }
                }

                if (Perloader.ins.levelSpeedHero2 < 50)
                {
                    if (Perloader.ins.Gold >= CONSTANTS.goldHero2[Perloader.ins.levelSpeedHero2 - 1])
                    {
                        Perloader.ins.Gold -= CONSTANTS.goldHero2[Perloader.ins.levelSpeedHero2 - 1];
                        Perloader.ins.levelSpeedHero2++;
                    }
                    else
                    {
                        btnBuySpeed.interactable = false;
                    }
                }
                speedUpgrade.SetInit(Perloader.ins.levelSpeedHero2, hero2DB[Perloader.ins.levelSpeedHero2 - 1].moveSpeed, (Perloader.ins.levelSpeedHero2 == hero2DB.Length ? hero2DB[hero2DB.Length - 1].moveSpeed : hero2DB[Perloader.ins.levelSpeedHero2].moveSpeed) - hero2DB[Perloader.ins.levelSpeedHero2 - 1].moveSpeed);
                sliderMove.value = hero2DB[Perloader.ins.levelSpeedHero2 - 1].moveSpeed / hero2DB[hero2DB.Length - 1].moveSpeed;
                moveTxt.text = hero2DB[Perloader.ins.levelSpeedHero2 - 1].moveSpeed.ToString();

            }
            partiUpgradeCharacter.Play();
        }

        /// <summary>
        /// Sets the character and skill panels from the toggles' current isOn states rather than
        /// from its argument; when neither toggle is on, nothing changes, and the other three
        /// panels are never touched.
        /// </summary>
        void ActiveToggle(bool isTrue)
        {
            if (isCharacter.isOn)
            {
                frameCharacter.SetActive(true);
                frameSkill.SetActive(false);
            }
            else if (isSkill.isOn)
            {
                frameCharacter.SetActive(false);
                frameSkill.SetActive(true);
            }
        }

        /// <summary>
        /// Opens the shared settings dialog held by GameManager.ins.
        /// </summary>
        void OnSetting()
        {
            GameManager.ins.settingDialog.Show();
        }

        /// <summary>
        /// Finds the SkillUpgrade under the skill panel at call time and forwards the close check
        /// to it.
        /// </summary>
        public void OnCloseCheck()
        {
            frameSkill.GetComponentInChildren<SkillUpgrade>().OnCloseCheck();
        }

        /// <summary>
        /// Hides the hero panel; OnShowedHero is its counterpart.
        /// </summary>
        public void OnClosingHero()
        {
            panelHero.SetActive(false);
        }

        /// <summary>
        /// Shows the hero panel and, for hero 0 only, reapplies the idle model's skin.
        /// </summary>
        public void OnShowedHero()
        {
            panelHero.SetActive(true);
            if (Perloader.ins.indexHero == 0)
            {
                hero1Idle.SetSkin();
            }
        }
        /// <summary>
        /// Rank-cap notice shared by every buy handler; the text is set before Show so the dialog
        /// opens already carrying the message.
        /// </summary>
        void ShowNoti()
        {
            GameManager.ins.notificationDialog.SetText("You must upgrade Rank Character !");
            GameManager.ins.notificationDialog.Show();
        }
    }
}
