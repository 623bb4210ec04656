/*
 * Runs one battle scene as a singleton reached through ins. Start wires the revive buttons and the
 * tutorial; StartBattle then, one frame later, fills the bars and skill slots from the hero,
 * clamps the camera, sets isPlay and raises SpawnPlayer. During play, OnClick turns button presses
 * and releases into hero calls, and public methods let other objects update the HUD, cooldowns,
 * gold and bullets. Hits feed the combo, which Update clears after a pause. Deaths pay out exp and
 * drops; when no enemy is left alive, EndWin waits for the coins, and both it and Lose finish in
 * EndBattle, which stops play and shows the results.
 */
using System.Collections;
using BRITEVEX.Contans;
using BRITEVEX.UI;
using BRITEVEX.UI.InGame;
using TMPro;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Events;
using UnityEngine.UI;

namespace BRITEVEX.Battle
{
    /// <summary>
    /// The battle scene: starts the battle, routes the buttons to the hero, keeps the HUD, the
    /// combo and the score, offers revival, and ends the battle when the last enemy dies or the
    /// hero is lost.
    /// </summary>
    public class BattleManager : MonoBehaviour
    {
        /// <summary>
        /// Set by the first BattleManager to wake; a later copy destroys its own GameObject, so
        /// other scripts reach the battle through this one.
        /// </summary>
        public static BattleManager ins;
        public UnitHeroObject heroPlayer;
        /// <summary>
        /// False until StartBattle has waited its frame, and false again once EndBattle runs.
        /// </summary>
        public bool isPlay;
        public bool isWin;
        public float offSetCamera = 8f;
        public CONSTANTS.TypeManager typeManager;
        /// <summary>
        /// Hits since the last reset, raised by OnEnemyHit and set back to 0 by Update.
        /// </summary>
        public int comboEnemy;
        public UnityEvent SpawnPlayer = new UnityEvent();
        /// <summary>
        /// Start adds heroPlayer.SetSpeedAnimation as a listener, so invoking this with a speed
        /// forwards it to the hero.
        /// </summary>
        public UnityEvent<float> SpeedAnimation = new UnityEvent<float>();

        /// <summary>
        /// Searched by GameObject name in GetPrefab; OnEnemyDie needs entries named Coin and
        /// Health.
        /// </summary>
        [SerializeField] private GameObject[] prefabs;
        [SerializeField] private BarHealthExp healthBar;
        [SerializeField] private BarHealthExp expBar;
        [SerializeField] private TextMeshProUGUI bulletText;
        [SerializeField] private TextMeshProUGUI goldText;
        /// <summary>
        /// Indexes 0 to 3 serve Skill1 to Skill4, so four entries are needed.
        /// </summary>
        [SerializeField] private UISpellSlotController[] skillSlots;
        [SerializeField] private UISpellSlotController flashSlot;
        [SerializeField] private PanelComboText panelCombo;
        [SerializeField] private TutorialInGame tutorialInGame;
        [SerializeField] private GameObject effectSkill;
        [SerializeField] private GameObject demonObj;
        [SerializeField] private GameObject revivePanel;
        [SerializeField] private Button btnReviveGold;
        [SerializeField] private Button btnReviveVideo;
        [SerializeField] private Button btnGiveUp;
        [SerializeField] private PanelEnd panelEnd;
        [SerializeField] private ChestWeaponScript chest;
        [SerializeField] private TutorialPanelWin tutorialPanelWin;
        [SerializeField] private float minCameraX;
        [SerializeField] private float maxCameraX = 20f;
        [SerializeField] private int percentHealth = 20;
        /// <summary>
        /// Price of a gold revival; OnRevive enables its button only when the saved gold reaches
        /// it.
        /// </summary>
        [SerializeField] private int goldRevive = 100;
        [SerializeField] private float timeFreeze = 2f;
        [SerializeField] private float timeDemon = 10f;
        [SerializeField] private float timeResetCombo = 2f;
        [SerializeField] private float lifetimeItem = 5f;

        /// <summary>
        /// Per-battle totals handed to PanelEnd; enemyKilled also sets the score at 100 per kill.
        /// </summary>
        private int enemyKilled;
        private int goldCollected;
        private int expGained;
        /// <summary>
        /// Time.timeSinceLevelLoad when play began; EndBattle subtracts it to get the battle's
        /// length.
        /// </summary>
        private float timeStart;
        private float timeLastHit;

        private void Awake()
        {
            if (ins == null)
                ins = this;
            else
                Destroy(gameObject);
        }

        private void Start()
        {
            // LevelManager keeps its object across scenes, so it must already exist when this
            // scene starts.
            typeManager = LevelManager.ins.typeManager;
            SpeedAnimation.AddListener(heroPlayer.SetSpeedAnimation);
            btnReviveGold.onClick.AddListener(OnReviveGold);
            btnReviveVideo.onClick.AddListener(OnReviveVideo);
            btnGiveUp.onClick.AddListener(OnGiveUp);
            // A value of 0 at index 2 shows the in-game tutorial; any other value hides it.
            if (Perloader.ins.Tutorials[2] == 0)
                tutorialInGame.Show();
            else
                tutorialInGame.Hide();
            StartCoroutine(StartBattle());
        }

        /// <summary>
        /// Waits one frame, so that every Start of the scene has run and the camera hears
        /// SpawnPlayer.
        /// </summary>
        private IEnumerator StartBattle()
        {
            yield return null;
            heroPlayer.GetNumberSkillUnclock();
            // The bars are filled here rather than in Start, after the one-frame wait, so they
            // read the hero's values as they stand once every Start has run.
            healthBar.SetHitPointFristTime(heroPlayer.maxhitPoint);
            expBar.SetExpFirstTime(heroPlayer.maxExp, heroPlayer.currentExp);
            skillSlots[0].LoadSkill("Skill1", heroPlayer.timetoSkill1);
            skillSlots[1].LoadSkill("Skill2", heroPlayer.timetoSkill2);
            skillSlots[2].LoadSkill("Skill3", heroPlayer.timetoSkill3);
            skillSlots[3].LoadSkill("Skill4", heroPlayer.timetoSkill4);
            flashSlot.LoadSkill("Flash", heroPlayer.timePerFlash);
            CameraManager.ins.SetClampX(minCameraX, maxCameraX);
            timeStart = Time.timeSinceLevelLoad;
            isPlay = true;
            // Raised after isPlay is set, so listeners already see the battle as running.
            SpawnPlayer.Invoke();
        }

        private void Update()
        {
            // The combo is lost when no enemy is hit for timeResetCombo seconds.
            if (comboEnemy > 0 && Time.time - timeLastHit >= timeResetCombo)
            {
                // For example, with timeResetCombo at 2 and the last hit at 10.0 s, the combo
                // clears on the first frame at or after 12.0 s.
                comboEnemy = 0;
                panelCombo.OffPanel();
            }
        }

        /// <summary>
        /// Attack and Shoot act on both press and release; the other six types act only on press
        /// and ignore release.
        /// </summary>
        public void OnClick(CONSTANTS.ButtonType type, bool isDown)
        {
            switch (type)
            {
                case CONSTANTS.ButtonType.Attack:
                    if (isDown) heroPlayer.OnDownAttack(); else heroPlayer.OnUpAttack();
                    break;
                case CONSTANTS.ButtonType.Shoot:
                    if (isDown) heroPlayer.OnDownAttack2(); else heroPlayer.OnUpAttack2();
                    break;
                case CONSTANTS.ButtonType.Jump:
                    if (isDown) heroPlayer.OnJump();
                    break;
                case CONSTANTS.ButtonType.Flash:
                    if (isDown) heroPlayer.OnFlash();
                    break;
                case CONSTANTS.ButtonType.Skill1:
                    if (isDown) heroPlayer.OnSkill1();
                    break;
                case CONSTANTS.ButtonType.Skill2:
                    if (isDown) heroPlayer.OnSkill2();
                    break;
                case CONSTANTS.ButtonType.Skill3:
                    if (isDown) heroPlayer.OnSkill3();
                    break;
                case CONSTANTS.ButtonType.Skill4:
                    if (isDown) heroPlayer.OnSkill4();
                    break;
            }
        }

        public void DestroyGameObject(GameObject go)
        {
            Destroy(go);
        }

        public void EachCoin(int value)
        {
            // This is the battle's own tally, separate from Perloader's saved gold; PanelEnd
            // receives it at the end.
            goldCollected += value;
            goldText.text = goldCollected.ToString();
        }

        public void EachHealth()
        {
            // Heals by the fixed percentHealth, while EachHealthAdsNative heals by the percent its
            // caller passes.
            heroPlayer.AddHealth(percentHealth);
        }

        public void EachHealthAdsNative(int percent)
        {
            heroPlayer.AddHealth(percent);
        }

        public void SubBullet(int bullet)
        {
            // Only shows the count it is given; no bullet count is kept here.
            bulletText.text = bullet.ToString();
        }

        public void BarHitPoint()
        {
            // Reads the hero's current hit points, so call it after they change.
            healthBar.OnHitPoint(heroPlayer.currenthitPoint);
        }

        public void BarExpFristTime()
        {
            expBar.SetExpFirstTime(heroPlayer.maxExp, heroPlayer.currentExp);
        }

        public void OnFlash()
        {
            flashSlot.OnCoolDown();
        }

        public void OnSkill1()
        {
            // Slot indexes follow the skill numbers minus one, as loaded in StartBattle.
            skillSlots[0].OnCoolDown();
        }

        public void OnSkill2()
        {
            skillSlots[1].OnCoolDown();
        }

        public void OnSkill3()
        {
            skillSlots[2].OnCoolDown();
        }

        public void OnSkill4()
        {
            skillSlots[3].OnCoolDown();
        }

        public void OpenEffectSkill()
        {
            effectSkill.SetActive(true);
        }

        public void OffEffectSkill()
        {
            effectSkill.SetActive(false);
        }

        public void BeFreeze()
        {
            // Each call starts its own timer, so two freezes in a row thaw the hero twice.
            StartCoroutine(Thaw());
        }

        private IEnumerator Thaw()
        {
            yield return new WaitForSeconds(timeFreeze);
            heroPlayer.OffFreeze();
        }

        /// <summary>
        /// Offers revival: for gold (only when the player has it), for a video, or giving up.
        /// </summary>
        public void OnRevive()
        {
            revivePanel.SetActive(true);
            // Checked each time the panel opens; with 80 gold and goldRevive at 100, the gold
            // button stays disabled.
            btnReviveGold.interactable = Perloader.ins.Gold >= goldRevive;
        }

        private void OnReviveGold()
        {
            revivePanel.SetActive(false);
            // The price is taken before the hero is revived.
            Perloader.ins.Gold -= goldRevive;
            // The gold path passes true and the video path false.
            heroPlayer.OnRevive(true);
        }

        private void OnReviveVideo()
        {
            // When no ad is ready nothing happens and the panel stays open, so the player can
            // choose again.
            if (Advertisement.IsReady("rewardedVideo"))
            {
                var options = new ShowOptions { resultCallback = HandleAdResultRevive };
                Advertisement.Show("rewardedVideo", options);
            }
        }

        private void HandleAdResultRevive(ShowResult result)
        {
            // Any result other than Finished leaves the panel open.
            if (result == ShowResult.Finished)
            {
                revivePanel.SetActive(false);
                heroPlayer.OnRevive(false);
            }
        }

        private void OnGiveUp()
        {
            revivePanel.SetActive(false);
            heroPlayer.ReallyDeath();
        }

        public void Lose()
        {
            EndBattle();
        }

        public void WhenChangeDemon()
        {
            StartCoroutine(ChangeDemon());
        }

        /// <summary>
        /// The demon form lasts timeDemon seconds, then the hero acts again.
        /// </summary>
        private IEnumerator ChangeDemon()
        {
            demonObj.SetActive(true);
            yield return new WaitForSeconds(timeDemon);
            demonObj.SetActive(false);
            // The hero's isAlive flag is restored only after the demon object is hidden again.
            heroPlayer.isAlive = true;
        }

        public GameObject CreateProjectile(string name)
        {
            return Instantiate(GetPrefab(name));
        }

        public GameObject CreateVFX(string name)
        {
            return Instantiate(GetPrefab(name));
        }

        private GameObject GetPrefab(string name)
        {
            // Returns the first prefab whose name matches exactly, or null when none does.
            return System.Array.Find(prefabs, prefab => prefab.name == name);
        }

        public void OnEnemyHit()
        {
            comboEnemy++;
            panelCombo.Show(comboEnemy);
            timeLastHit = Time.time;
        }

        /// <summary>
        /// Pays out a killed enemy: exp (to the hero and Perloader), a coin and, where the enemy
        /// is set to, a health pickup. The last enemy wins the battle.
        /// </summary>
        public void OnEnemyDie(UnitEnemyObject enemy)
        {
            enemyKilled++;
            // Exp is added to the battle total, to the hero, and mirrored into Perloader with the
            // hero's level.
            expGained += enemy.exp;
            heroPlayer.AddExp(enemy.exp);
            expBar.OnHitPoint(heroPlayer.currentExp);
            // The int cast keeps only the whole part of currentExp.
            Perloader.ins.Exp = (int)heroPlayer.currentExp;
            Perloader.ins.level = heroPlayer.level;

            GameObject coin = Instantiate(GetPrefab("Coin"));
            coin.transform.position = enemy.transform.position;
            // The coin gets the enemy's gold and lifetimeItem seconds to live.
            coin.GetComponent<CoinScripts>().OnAddForce(lifetimeItem, enemy.gold);
            if (enemy.dropHealth)
            {
                GameObject health = Instantiate(GetPrefab("Health"));
                health.transform.position = enemy.transform.position;
                health.GetComponent<HealthScripts>().OnAddForce(lifetimeItem);
            }

            // The dying enemy is already marked dead and inactive, so it is not counted; a later
            // death cannot repeat this, because a dead enemy ignores further hits.
            if (SpawnEnemyManager.ins.GetEnemyAlive().Count == 0)
            {
                isWin = true;
                heroPlayer.Win();
                StartCoroutine(EndWin());
            }
        }

        /// <summary>
        /// Once every coin is collected or gone, the chest of the battle's difficulty opens, the
        /// results show, and the win tutorial while it is not done.
        /// </summary>
        private IEnumerator EndWin()
        {
            // Polls once a frame until no active coin remains, so collected or expired coins let
            // the win continue.
            while (FindObjectOfType<CoinScripts>() != null)
                yield return null;
            // The difficulty maps to a chest level: Normal gives 1, Hard 2 and Hell 3.
            chest.Show((int)LevelManager.ins.diff + 1);
            EndBattle();
            if (Perloader.ins.Tutorials[3] == 0)
                tutorialPanelWin.Show();
        }

        private void EndBattle()
        {
            isPlay = false;
            // The fraction is dropped: 125.7 seconds become 125 and show as "02:05"; seven kills
            // give a score of 700.
            int seconds = (int)(Time.timeSinceLevelLoad - timeStart);
            panelEnd.Show(enemyKilled, string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60), enemyKilled * 100, goldCollected, expGained);
        }
    }
}
