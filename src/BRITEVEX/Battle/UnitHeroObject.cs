/*
 * Drives the player's hero during a battle: it builds the hero's stats, reads input, moves the
 * body, deals and takes damage, and runs the weapon switch, the combos, the four skills, rage,
 * poison-over-time, freeze, knockback and revive. Awake reads Perloader's skill levels and the
 * hero table into valueSkill and the stat fields. Start then fetches the components and calls
 * LauchHero, which needs the Animator that Start fetches. Update advances every cooldown timer,
 * clamps the hero near the camera and handles held or timed states. FixedUpdate applies movement,
 * jumps and dashes, and skips them while a skill, freeze or knockback is active. While
 * Perloader.ins.Tutorials[2] is 0, both loops run a reduced path driven by
 * TutorialInGame.ins.count instead. Public handlers such as OnHitAttack, MakeDamageSkill3 and
 * EndJumpAttack are not called in this class; they deal damage by querying SpawnEnemyManager's
 * alive list or physics overlaps on the Enemy layer.
 */
using UnityEngine;
using BRITEVEX.Contans;
using System.Collections.Generic;
using Spine.Unity;
using System.Collections;
using BRITEVEX.BoosterItem;
using BRITEVEX.UI.InGame;

namespace BRITEVEX.Battle
{
    /// <summary>
    /// Many members are virtual and several bodies are empty, so a derived hero can replace the
    /// stat setup, the attacks and the skill handlers.
    /// </summary>
    public class UnitHeroObject : MonoBehaviour
    {
        /// <summary>
        /// Animator trigger fired in Update when the timed second phase of skill 1 runs out.
        /// </summary>
        const string ParaResetSkill = "ResetSkill";

        protected VirtualJoystick joyStick;

        public Transform groundCheck;

        public AudioSource audioSourceAttack;
        public AudioSource audioSourceHit;
        public AudioClip hitClip;
        public AudioClip[] attackClip;
        public AudioClip appear;
        public AudioClip dieClip;
        public AudioClip attackRange;
        public AudioClip jumpAttackClip;
        public AudioClip endJumpAttackClip;
        public AudioClip flashClip;
        public AudioClip shootClip;
        public AudioClip jumpShootClip;
        public AudioClip jumpClip;
        public AudioClip reviveClip;
        public AudioClip[] skillClips;

        public AudioClip rankUpClip;


        /// <summary>
        /// Length in seconds of a knockback; Update counts timeForce up to this value, then clears
        /// isForce so that input and movement resume.
        /// </summary>
        private float timeOnForce = 0.5f;

        /// <summary>
        /// Indexed by each stat's upgrade level minus one, so every level read from Perloader must
        /// be between 1 and herodblv.Length.
        /// </summary>
        public DB.HeroDB[] herodblv;


        /// <summary>
        /// Falls back to one unit above the root when the rig has no head bone; the other bone
        /// positions below fall back to the root itself.
        /// </summary>
        public Vector3 HeadPosition
        {
            get
            {
                if (unitAnim.HeadBone != null)
                    return unitAnim.HeadBone.GetWorldPosition(unitAnim.transform);
                return this.transform.position + Vector3.up;
            }
        }


        //weapon1
        public Vector3 SwordPostion
        {
            get
            {
                if (unitAnim.SwordBone != null)
                    return unitAnim.SwordBone.GetWorldPosition(unitAnim.transform);
                return this.transform.position;
            }
        }
        public Vector3 Combo5Postion
        {
            get
            {
                if (unitAnim.Combo5Bone != null)
                    return unitAnim.Combo5Bone.GetWorldPosition(unitAnim.transform);
                return this.transform.position;
            }
        }

        //weapon2
        public Vector3 Shoot1Postion
        {
            get
            {
                if (unitAnim.ShootBone1 != null)
                    return unitAnim.ShootBone1.GetWorldPosition(unitAnim.transform);
                return this.transform.position;
            }
        }
        public Vector3 Shoot2Postion
        {
            get
            {
                if (unitAnim.ShootBone2 != null)
                    return unitAnim.ShootBone2.GetWorldPosition(unitAnim.transform);
                return this.transform.position;
            }
        }

        //demon2
        public Vector3 Attack1PostionDemon2
        {
            get
            {
                if (unitAnim.Demon2_1_4Bone != null)
                    return unitAnim.Demon2_1_4Bone.GetWorldPosition(unitAnim.transform);
                return this.transform.position;
            }
        }
        public Vector3 Attack2PostionDemon2
        {
            get
            {
                if (unitAnim.Demon2_2_4Bone != null)
                    return unitAnim.Demon2_2_4Bone.GetWorldPosition(unitAnim.transform);
                return this.transform.position;
            }
        }
        public Vector3 Attack3PostionDemon2
        {
            get
            {
                if (unitAnim.Demon2_3_4Bone != null)
                    return unitAnim.Demon2_3_4Bone.GetWorldPosition(unitAnim.transform);
                return this.transform.position;
            }
        }


        /// <summary>
        /// World position of the skill ball bone, or the root when that bone is absent.
        /// </summary>
        public Vector3 Skill1Ball
        {
            get
            {
                if (unitAnim.BallSkillBone != null)
                    return unitAnim.BallSkillBone.GetWorldPosition(unitAnim.transform);
                return this.transform.position;
            }
        }



        /// <summary>
        /// Spine animation played once on animLight track 0 every time a hit gets past the dodge
        /// roll in TakeDamage.
        /// </summary>
        public string AnimationName;

        [SerializeField]
        protected SkeletonAnimation animLight;


        [SerializeField]
        private SkeletonAnimation effectShoot1;
        [SerializeField]
        private SkeletonAnimation effectShoot2;
        [SerializeField]
        private Skill2Scripts skill2;
        [SerializeField]
        private SkeletonAnimation skill3;

        [SerializeField]
        public Transform posFireShoot;

        public GameObject rageObj;

        public GameObject postionObj;

        public SpriteRenderer freezeObj;

        public bool IsDead { get; set; }

        /// <summary>
        /// Stays false until OnAppear runs; Die, Win and MakeSkill4 clear it, and WaitRevive
        /// restores it one second after a revive. While it is false, Update stops before any timer
        /// advances and most input handlers return.
        /// </summary>
        public bool isAlive;
        bool isDie;

        /// <summary>
        /// Set by OnFreeze and cleared only by OffFreeze; while it is set, Update still advances
        /// the timers and clamps the position but does nothing else, and FixedUpdate returns at
        /// once.
        /// </summary>
        public bool isFreeze;
        /// <summary>
        /// Knockback flag set by OnForce; while it is set, FixedUpdate leaves the velocity from
        /// OnForce untouched until Update's timeForce reaches timeOnForce.
        /// </summary>
        public bool isForce;
        float timeForce = 0f;
        public bool isFacingRight;
        protected Collider2D groundCollider;
        /// <summary>
        /// Radius of the circle tested at groundCheck against groundLayer; any overlapping collider
        /// counts as standing on ground.
        /// </summary>
        protected float groundCheckRadius = 0.05f;
        public LayerMask groundLayer;
        public float jumForce;
        /// <summary>
        /// Set by GetNumberSkillUnclock; OnSkill2, OnSkill3 and OnSkill4 need it to be at least 2,
        /// 3 and 4 respectively.
        /// </summary>
        [HideInInspector]
        public int numberSkillUnlock;




        public bool haveWeapon2;
        public bool haveFlash;
        public bool isGround;

        protected Animator anim;
        protected Rigidbody2D rigid;
        protected SpriteRenderer spriteRenderer;
        protected SkeletonAnimator skeletonAnimator;
        public UnitAnimation unitAnim;

        /// <summary>
        /// True while the sword is active, with animator layer 1 at weight 0; OnDownAttack2 sets it
        /// false and raises layer 1 to weight 1 for the gun, and every sword or skill action
        /// switches back.
        /// </summary>
        protected bool isWeapon1 = false;

        protected bool isJump;
        protected bool isFlash;
        [HideInInspector]
        public float hMove;
        /// <summary>
        /// Set by JumpAttack to block a second jump attack in the same airtime; the ground check
        /// clears it on landing.
        /// </summary>
        protected bool isJumpAttack;

        /// <summary>
        /// Press and release state of the sword attack button: OnDownAttack sets isDowButton,
        /// OnUpAttack swaps it for isUpbutton, and Update resets the combo 0.25 s after release.
        /// </summary>
        protected bool isDowButton;
        protected bool isUpbutton;

        /// <summary>
        /// Seconds the attack button has been held; DownAttack advances the combo each time this
        /// reaches 0.3. The code stores 0.75 after a combo ends or a freeze, so the next held frame
        /// advances straight away.
        /// </summary>
        protected float timeToHoldAttack;

        protected float timewaitCombo;

        /// <summary>
        /// timeToAttack must reach timePerAttack (0.1 s) before another press counts;
        /// timeEachAttack holds the Time.time of the last release.
        /// </summary>
        protected float timeToAttack;
        protected float timePerAttack = 0.1f;
        protected float timeEachAttack;

        /// <summary>
        /// Intervals between repeated hits during a jump attack: 0.15 s for sword hits and 0.1 s
        /// for gun shots.
        /// </summary>
        protected float timeEachJumpAttack1 = 0.15f;
        protected float timeEachJumpAttack2 = 0.1f;
        protected float timeToJumpAttack1;
        protected float timeToJumpAttack2;


        /// <summary>
        /// Dash cooldown: OnFlash needs timeFlash to be at least timePerFlash and then resets
        /// timeFlash to 0.
        /// </summary>
        public float timeFlash;
        public float timePerFlash;

        // combo5
        float timeCombo8;
        /// <summary>
        /// The combo 8 hit window lasts this many seconds after OnCombo8; the two radii are for
        /// EndJumpAttack and AttackCombo5.
        /// </summary>
        float timeToCombo8 = 0.55f;
        float radiusEndJumpAttack = 1f;
        float radiusCombo5Attack = 2.75f;

        /// <summary>
        /// Number of steps in the current combo, set to 7 or 4 by RandomCombo; comboIndex counts
        /// from 0 up to this value.
        /// </summary>
        protected int comboParams = 4;
        protected int comboIndex = 0;

        protected float resetTimer;
        protected int comboNumber;

        public float currenthitPoint;
        public float maxhitPoint;

        public float currentExp;
        public float maxExp;

        /// <summary>
        /// Used as CONSTANTS.ExpLevel[level - 1], so ExpLevel needs an entry for each level the
        /// hero can reach.
        /// </summary>
        public int level = 1;

        //list skill

        //skill1
        bool isCombo8 = false;
        protected bool isSkill1;
        /// <summary>
        /// Marks the second phase of skill 1, in which Update calls Skill1 each frame for
        /// timeEndSkill1 seconds while the hero moves and deals damage.
        /// </summary>
        public bool isSkill1_2;
        public float timetoSkill1;
        public float timeSkill1;
        /// <summary>
        /// Second-phase timing: it lasts 5 s and ticks damage every 0.25 s, which comes to about 20
        /// ticks.
        /// </summary>
        float timeEndSkill1 = 5f;
        float timeRealTimeSkill1;
        float timeEachSkill1 = 0.25f;
        float _timeEachSkill1;
        /// <summary>
        /// Extra fractions of base weapon damage added for combo hits 4 and 6.
        /// </summary>
        private float DamegeCombo4Modified = 0.02f;
        private float DamegeCombo6Modified = 0.03f;
        float radiusSkill1 = 3.5f;


        //Skill2
        protected bool isSkill2;
        /// <summary>
        /// Cooldowns in seconds, shortened by valueSkill[15] percent in LauchHero; for example, 32
        /// with a value of 10 becomes 28.8.
        /// </summary>
        public float timetoSkill2 = 32f;
        public float timeSkill2;


        //skill3
        protected bool isSkill3;
        public float timetoSkill3 = 30f;
        public float timeSkill3;
        protected float radiusSkill3 = 6f;


        //skill4
        protected bool isSkill4;
        public float timetoSkill4 = 120f;
        public float timeSkill4;

        //Weapon2
        public float timeToAttack2;
        public float timeAttack2;
        /// <summary>
        /// The gun allows at most one shot per 0.25 s; maxBullet is rebuilt from the hero table in
        /// LauchStatsHero, and currentBullet is filled from it in OnGetComponent.
        /// </summary>
        float timeBetweenBullets = 0.25f;
        int maxBullet = 1000;
        int currentBullet;
        float timeShot;
        bool isShoot = false;
        float timeJumpBullet;


        //generic skill
        protected float timeRage;
        /// <summary>
        /// Rage lasts timetoRage seconds from the timeSinceLevelLoad stored in timeRage. isRage20
        /// is never cleared in this class, so the automatic low-health rage fires at most once per
        /// hero instance.
        /// </summary>
        protected float timetoRage = 15f;
        public bool isRage;
        bool isRage20 = false;


        //postion
        protected bool isPostion;
        /// <summary>
        /// Damage over time: for timeToPostion seconds, about once a second, TakeDamage receives
        /// damagePostion / 5, and that damage can still be dodged or reduced by defence.
        /// </summary>
        protected float timePostion;
        protected float timeToPostion = 5f;
        protected float timeEachPostion;
        protected float damagePostion;


        /// <summary>
        /// Set by JumpAttack and cleared after the first gun tick, so one jump attack spends a
        /// single bullet no matter how many shots it fires.
        /// </summary>
        bool countBulletJumpShoot = false;


        protected float damageWeapon1;
        protected float damageWeapon2;

        protected float DamegeSkill1Modified;
        protected float DamegeSkill2Modified;
        protected float DamegeSkill3Modified;

        /// <summary>
        /// Rage adds 70% to base damage; for example, 100 becomes 170.
        /// </summary>
        private float totalDamageWeapon1
        {
            get
            {
                if (isRage)
                    return damageWeapon1 + damageWeapon1 * 0.7f;
                return damageWeapon1;
            }
        }
        protected float DamageWeapon1
        {
            get
            {
                return totalDamageWeapon1;
            }
        }
        private float totalDamageWeapon2
        {
            get
            {
                if (isRage)
                    return damageWeapon2 + damageWeapon2 * 0.7f;
                return damageWeapon2;
            }
        }
        /// <summary>
        /// The combo bonus multiplies the unraged base, so with rage, 100 base and the 0.02
        /// modifier give 170 + 2 = 172.
        /// </summary>
        private float DamageCombo4
        {
            get { return DamageWeapon1 + this.damageWeapon1 * DamegeCombo4Modified; }
        }
        private float DamageCombo6
        {
            get { return DamageWeapon1 + this.damageWeapon1 * DamegeCombo6Modified; }
        }
        /// <summary>
        /// Skill damage is the possibly raged base plus base times the skill modifier; with 100
        /// base, no rage and a modifier of 0.25, that is 125.
        /// </summary>
        protected float DamageSkill1
        {
            get { return DamageWeapon1 + this.damageWeapon1 * DamegeSkill1Modified; }
        }
        protected float DamageSkill2
        {
            get { return DamageWeapon1 + this.damageWeapon1 * DamegeSkill2Modified; }
        }
        protected float DamageSkill3
        {
            get { return DamageWeapon1 + this.damageWeapon1 * DamegeSkill3Modified; }
        }

        /// <summary>
        /// defMissNumber is a percent chance to dodge a hit entirely; defNumber is the fraction
        /// removed from each hit that lands.
        /// </summary>
        protected float defMissNumber;
        protected float defNumber;
        /// <summary>
        /// Percent crit chances for the sword (ispercentCrit1) and the gun (ispercentCrit2),
        /// compared in IsCrit and IsCrit2.
        /// </summary>
        protected float ispercentCrit1;
        protected float ispercentCrit2;
        protected float runSpeed;
        /// <summary>
        /// A sword crit is guaranteed whenever BattleManager's enemy combo is a positive multiple
        /// of this value: 10, or 5 with booster 5.
        /// </summary>
        protected int numberComboToCrit;

        int countRevive = 0;
        /// <summary>
        /// Extra percent of max health given on revive, added to the 30% or 50% base in OnRevive.
        /// </summary>
        protected float modifiedRevive;
        /// <summary>
        /// Highest number of true results from enemy TakeDamage within a single LauchAttack call.
        /// </summary>
        public int countKillOneHit = 0;
        /// <summary>
        /// Half-width of the horizontal band around the camera's x that the hero is clamped into
        /// every frame.
        /// </summary>
        protected float offsetCamera;
        protected float offsetMinY;
        /// <summary>
        /// Per-skill values filled by LauchSkill; the indices read here are 0, 1, 2, 4, 5, 6, 7, 9,
        /// 11, 14 and 15.
        /// </summary>
        protected int[] valueSkill;

        /// <summary>
        /// Snapshot of the alive enemies, taken when a dash starts or skill 1 enters its second
        /// phase, and reused on later frames; enemies spawned afterwards are not in it.
        /// </summary>
        protected List<UnitEnemyObject> listEnemy;
        /// <summary>
        /// Holds at most the one enemy hit last, so each TakeDamage call is told whether the same
        /// enemy was the previous target.
        /// </summary>
        protected List<UnitEnemyObject> enemyTakeDown = new List<UnitEnemyObject>();

        BRITEVEX.DB.Weapon weapon;

        AnimatorStateInfo animInfo;








        /// <summary>
        /// LauchSkill must run first, because LauchStatsHero indexes valueSkill; neither call
        /// touches components, which are fetched only in Start.
        /// </summary>
        private void Awake()
        {
            LauchSkill();
            LauchStatsHero();
        }

        /// <summary>
        /// OnGetComponent must run before anything uses anim, rigid or joyStick, including
        /// LauchHero, which it calls.
        /// </summary>
        void Start()
        {
            OnGetComponent();
            Perloader.ins.OnRankUp.AddListener(SpawnRankUp);
            offsetCamera = BattleManager.ins.offSetCamera;
        }

        // Perloader outlives the battle scene, so the hero takes its listener with it.
        void OnDestroy()
        {
            Perloader.ins.OnRankUp.RemoveListener(SpawnRankUp);
        }


        /// <summary>
        /// Hero 0 copies the first Count - 21 entries into 17 slots, and hero 1 copies entries from
        /// index 17 on into 21 slots. Skill level L reads ValueSkill[L - 1], and level 0 reads
        /// ValueSkill[0], so levels 0 and 1 give the same value. Any other indexHero leaves
        /// valueSkill null, and the reads in LauchStatsHero then throw.
        /// </summary>
        void LauchSkill()
        {
            if (Perloader.ins.indexHero == 0)
            {
                valueSkill = new int[17];
                for (int i = 0; i < Perloader.ins.skillInfomations.Count - 21; i++)
                {
                    valueSkill[i] = Perloader.ins.skillInfomations[i].ValueSkill[Perloader.ins.SkillLevel[i] > 0 ? Perloader.ins.SkillLevel[i] - 1 : Perloader.ins.SkillLevel[i]];
                }
            }
            else if (Perloader.ins.indexHero == 1)
            {
                valueSkill = new int[21];
                for (int i = 17; i < Perloader.ins.skillInfomations.Count; i++)
                {
                    valueSkill[i - 17] = Perloader.ins.skillInfomations[i].ValueSkill[Perloader.ins.SkillLevelHero2[i - 17] > 0 ? Perloader.ins.SkillLevelHero2[i - 17] - 1 : Perloader.ins.SkillLevelHero2[i - 17]];
                }
            }



        }

        /// <summary>
        /// The checks run in ascending order, and each one overwrites the last, so the highest
        /// unlocked tier wins; for example, levels 4 and 16 set with 9 at zero still give 4.
        /// </summary>
        public virtual void GetNumberSkillUnclock()
        {
            numberSkillUnlock = 1;
            if (Perloader.ins.SkillLevel[4] > 0) numberSkillUnlock = 2;
            if (Perloader.ins.SkillLevel[9] > 0) numberSkillUnlock = 3;
            if (Perloader.ins.SkillLevel[16] > 0) numberSkillUnlock = 4;
        }

        /// <summary>
        /// Each stat starts from the table row for its own upgrade level and then takes percentage
        /// bonuses in a fixed order. For damage, 100 with valueSkill[5] = 10 becomes 110; booster 2
        /// raises that to 143; a flat weapon of 20 then gives 163, while a 20% weapon gives 171.6.
        /// </summary>
        public virtual void LauchStatsHero()
        {
            weapon = LoadWeapon(Perloader.ins.hero1WeaponChoose);


            level = Perloader.ins.level;

            // Health grows by valueSkill[1] percent; for example, 1000 with 10 gives 1100, and the
            // hero starts at full health.
            maxhitPoint = herodblv[Perloader.ins.levelHealth - 1].health;
            maxhitPoint += maxhitPoint * (valueSkill[1] / 100f);
            currenthitPoint = maxhitPoint;

            maxExp = CONSTANTS.ExpLevel[level - 1];
            currentExp = Perloader.ins.Exp;


            damageWeapon1 = herodblv[Perloader.ins.levelWeapon1 - 1].damage;
            damageWeapon1 += (damageWeapon1 * (valueSkill[5] / 100f));
            // Booster 2 adds 30% on top of the skill-boosted damage, not on top of the table
            // value.
            damageWeapon1 += LevelManager.ins.boosterCanUse[2] ? (damageWeapon1 * 0.3f) : 0;

            damageWeapon2 = herodblv[Perloader.ins.levelWeapon2 - 1].damage2;
            damageWeapon2 += (damageWeapon2 * (valueSkill[6] / 100f));

            // Booster 4 adds 30% to the run speed.
            runSpeed = herodblv[Perloader.ins.levelSpeed - 1].moveSpeed.MoveSpeed();
            runSpeed += LevelManager.ins.boosterCanUse[4] ? (runSpeed * 0.3f) : 0;


            ispercentCrit1 = herodblv[Perloader.ins.levelWeapon1 - 1].isCrit1;
            ispercentCrit2 = herodblv[Perloader.ins.levelWeapon2 - 1].isCrit2;


            // The table's bullet count is cast to int, and valueSkill[11] adds a flat number of
            // bullets.
            maxBullet = (int)herodblv[Perloader.ins.levelWeapon2 - 1].bullet;
            maxBullet += valueSkill[11];

            defMissNumber = herodblv[Perloader.ins.levelArmor - 1].isDef;
            defMissNumber += (defMissNumber * (valueSkill[2] / 100f));

            // The same valueSkill[2] also becomes a flat damage reduction fraction; a value of 10
            // turns a table dodge of 5 into 5.5 and removes 10% from each landed hit.
            defNumber = (valueSkill[2] / 100f);









            //---------------------------------
            DamegeSkill1Modified = 0.2f;
            // Base skill modifiers of 0.2, 0.25 and 0.3, each raised by its own skill value plus
            // the shared valueSkill[7], read as percents.
            DamegeSkill2Modified = 0.25f;
            DamegeSkill3Modified = 0.3f;

            DamegeSkill1Modified += (valueSkill[0] + valueSkill[7]) / 100f;
            DamegeSkill2Modified += (valueSkill[4] + valueSkill[7]) / 100f;
            DamegeSkill3Modified += (valueSkill[9] + valueSkill[7]) / 100f;


            //-------------------
            numberComboToCrit = LevelManager.ins.boosterCanUse[5] ? 5 : 10;

            // Weapon type 1 adds weapon.value as flat damage; any other type treats it as a
            // percent of the damage so far.
            if (weapon.type == 1)
                damageWeapon1 += weapon.value;
            else
                damageWeapon1 += damageWeapon1 * weapon.value / 100f;

            ispercentCrit1 += weapon.crit;

            // Animator speed multiplier: speedAnim 15 gives 1.15, which is pushed to the AnimSpeed
            // parameter in OnGetComponent.
            mutiplierAnim = 1f;
            mutiplierAnim += weapon.speedAnim / 100f;


        }

        float mutiplierAnim;


        /// <summary>
        /// RandomCombo and LauchHero both call into the Animator, so they must follow the component
        /// lookups; the bullet display starts at the full maxBullet.
        /// </summary>
        protected void OnGetComponent()
        {
            anim = GetComponentInChildren<Animator>();
            rigid = GetComponent<Rigidbody2D>();
            spriteRenderer = GetComponentInChildren<SpriteRenderer>();
            skeletonAnimator = GetComponentInChildren<SkeletonAnimator>();
            unitAnim = GetComponentInChildren<UnitAnimation>();
            joyStick = FindObjectOfType<VirtualJoystick>();
            RandomCombo();

            LauchHero();

            currentBullet = maxBullet;
            BattleManager.ins.SubBullet(currentBullet);
            Debug.Log(mutiplierAnim + "///mutiplierAnim");
            anim.SetFloat("AnimSpeed", mutiplierAnim);
        }

        /// <summary>
        /// Runs at start and again on every revive: it resets the attack and shot timers, applies
        /// the cooldown reduction, makes every skill and the dash ready, lifts any skill pause,
        /// selects the sword and applies the weapon skin.
        /// </summary>
        public virtual void LauchHero()
        {
            timeToAttack = timePerAttack;
            timeShot = timeBetweenBullets;
            timetoSkill1 -= timetoSkill1 * (valueSkill[15] / 100f);
            timetoSkill2 -= timetoSkill2 * (valueSkill[15] / 100f);
            timetoSkill3 -= timetoSkill3 * (valueSkill[15] / 100f);
            timetoSkill4 -= timetoSkill4 * (valueSkill[15] / 100f);

            //---------------------------
            timeSkill1 = timetoSkill1;
            // Starting each timer at its cooldown makes every skill usable as soon as the battle
            // starts or the hero revives.
            timeSkill2 = timetoSkill2;
            timeSkill3 = timetoSkill3;
            timeSkill4 = timetoSkill4;

            timeFlash = timePerFlash;


            OffEffectSkill();
            isWeapon1 = true;
            SetSkin();

            anim.SetBool("IsDead", false);
        }

        /// <summary>
        /// Chooses the Spine skin from the weapon's name; any name not listed gets the default
        /// skin.
        /// </summary>
        protected void SetSkin()
        {
            switch (weapon.nameWeapon)
            {
                case "thunder rapier":
                    unitAnim.GetComponent<SkeletonAnimator>().skeleton.SetSkin("War_KiemDien");
                    break;
                case "blaze blade":
                    unitAnim.GetComponent<SkeletonAnimator>().skeleton.SetSkin("War_HoaLanKiem");
                    break;
                case "cyclone egde":
                    unitAnim.GetComponent<SkeletonAnimator>().skeleton.SetSkin("War_PhongKiem");
                    break;
                case "jade steel":
                    unitAnim.GetComponent<SkeletonAnimator>().skeleton.SetSkin("War_BichKiem");
                    break;
                case "eclipse sabre":
                    unitAnim.GetComponent<SkeletonAnimator>().skeleton.SetSkin("War_TinhNhatKiem");
                    break;
                case "emperor sword":
                    unitAnim.GetComponent<SkeletonAnimator>().skeleton.SetSkin("War_BaVuongKiem");
                    break;
                default:
                    unitAnim.GetComponent<SkeletonAnimator>().skeleton.SetSkin("War_default");
                    break;
            }
        }

        /// <summary>
        /// Runs in two modes. While Tutorials[2] is 0, only the skill 1 and dash timers advance and
        /// each tutorial step handles its own action. Otherwise the frame advances all timers,
        /// clamps the position, applies freeze and knockback, reads keys, and runs the jump attack,
        /// combo, skill 1, rage and poison timing.
        /// </summary>
        void Update()
        {
            if (Perloader.ins.Tutorials[2] == 0)
            {
                timeSkill1 += Time.deltaTime;
                timeFlash += Time.deltaTime;

                // Ground is any collider on groundLayer inside the small circle at groundCheck;
                // touching it ends a jump attack.
                groundCollider = Physics2D.OverlapCircle(groundCheck.position, groundCheckRadius, groundLayer);
                if (groundCollider != null)
                {
                    if (isJumpAttack)
                        isJumpAttack = false;
                    isGround = true;
                }
                else
                {
                    isGround = false;
                }
                anim.SetBool("IsGround", isGround);
                anim.SetFloat("Speed", 0f);

                // Gravity is 2 while rising, 4 while falling and 1 on ground, so a jump falls
                // faster than it rises.
                if (!isGround)
                {
                    if (rigid.velocity.y > 0)
                    {
                        rigid.gravityScale = 2f;
                    }
                    else
                    {
                        rigid.gravityScale = 4f;
                    }
                }
                else
                {
                    rigid.gravityScale = 1f;
                }


                // Tutorial step 1 moves the hero here in Update, because FixedUpdate returns early
                // during the tutorial.
                if (TutorialInGame.ins.count == 1)
                {
                    OnMove(joyStick.InputDirection.x);
                    if (hMove < 0 && isFacingRight)
                    {
                        Flip();
                    }
                    else if (hMove > 0 && !isFacingRight)
                    {
                        Flip();
                    }
                    anim.SetFloat("Speed", Mathf.Abs(hMove));
                    rigid.velocity = new Vector2(hMove * runSpeed, rigid.velocity.y);
                }
                else if (TutorialInGame.ins.count == 3)
                {
                    if (isUpbutton)
                    {
                        if (Time.time - timeEachAttack > 0.25f)
                        {
                            anim.SetFloat("Speed", 0f);
                            isUpbutton = false;
                            comboIndex = 0;
                            anim.SetInteger("AttackNumber", comboIndex);
                            anim.SetTrigger("ResetCombo");
                        }
                    }
                }
                else if (TutorialInGame.ins.count == 4)
                {
                    // Tutorial step 4 applies a jump once and completes the step when the Jump
                    // state is reached.
                    if (anim.GetCurrentAnimatorStateInfo(0).IsName("Jump"))
                    {
                        isJump = false;
                        anim.SetBool("Jump", isJump);
                        TutorialInGame.ins.DoneTutorial(4);
                    }
                    if (isJump)
                    {
                        isWeapon1 = true;
                        anim.SetLayerWeight(1, 0f);
                        rigid.velocity = new Vector2(rigid.velocity.x, jumForce);
                        anim.SetBool("Jump", isJump);
                        comboIndex = 0;
                        isJump = false;
                    }
                }
                else if (TutorialInGame.ins.count == 5)
                {
                    // Tutorial step 5 starts a dash at seven times run speed and completes once
                    // the animator enters Flash on either layer.
                    if (isFlash)
                    {
                        anim.SetFloat("Speed", 0);
                        anim.SetBool("Flash", isFlash);
                        rigid.velocity = new Vector2(isFacingRight ? runSpeed * 7f : -(runSpeed * 7f), rigid.velocity.y);
                        isFlash = false;
                    }
                    if (anim.GetCurrentAnimatorStateInfo(0).IsName("Flash") || anim.GetCurrentAnimatorStateInfo(1).IsName("Flash"))
                    {
                        anim.SetBool("Flash", isFlash);
                        TutorialInGame.ins.DoneTutorial(5);
                    }
                }

                // Keeps x within offsetCamera of the camera and y within -3 to 3; with the camera
                // at x 10 and an offset of 4, x stays between 6 and 14.
                transform.position = new Vector3(Mathf.Clamp(transform.position.x, Camera.main.transform.position.x - offsetCamera, Camera.main.transform.position.x + offsetCamera), Mathf.Clamp(transform.position.y, -3, 3), transform.position.z);
                return;
            }


            // A dead or not-yet-appeared hero freezes every timer.
            if (isAlive == false)
                return;




            // The timers advance before the freeze and knockback checks, so cooldowns keep running
            // while the hero is frozen or pushed.
            timeToAttack += Time.deltaTime;
            timeFlash += Time.deltaTime;
            timeToJumpAttack1 += Time.deltaTime;
            timeToJumpAttack2 += Time.deltaTime;
            timeSkill1 += Time.deltaTime;
            timeSkill2 += Time.deltaTime;
            timeSkill3 += Time.deltaTime;
            timeSkill4 += Time.deltaTime;
            timeShot += Time.deltaTime;

            timeJumpBullet += Time.deltaTime;





            transform.position = new Vector3(Mathf.Clamp(transform.position.x, Camera.main.transform.position.x - offsetCamera, Camera.main.transform.position.x + offsetCamera), Mathf.Clamp(transform.position.y, -3, 3), transform.position.z);

            if (isFreeze)
                return;
            // During knockback, the rest of the frame is skipped until timeOnForce seconds have
            // passed.
            if (isForce)
            {
                timeForce += Time.deltaTime;
                if (timeForce >= timeOnForce)
                {
                    isForce = false;
                    timeForce = 0;
                }


                return;
            }

            groundCollider = Physics2D.OverlapCircle(groundCheck.position, groundCheckRadius, groundLayer);
            if (groundCollider != null)
            {
                if (isJumpAttack)
                    isJumpAttack = false;
                isGround = true;
            }
            else
            {
                isGround = false;
            }
            anim.SetBool("IsGround", isGround);

            if (!isGround)
            {
                if (rigid.velocity.y > 0)
                {
                    rigid.gravityScale = 2f;
                }
                else
                {
                    rigid.gravityScale = 4f;
                }
            }
            else
            {
                rigid.gravityScale = 1f;
            }

            // Keyboard shortcuts call the same handlers as the on-screen buttons: Jump to jump, B
            // to dash, and L pressed or released for the sword.
            if (Input.GetButtonDown("Jump"))
            {
                OnJump();
            }
            if (Input.GetKeyDown(KeyCode.B))
            {
                OnFlash();
            }
            if (Input.GetKeyDown(KeyCode.L))
            {
                OnDownAttack();
            }
            if (Input.GetKeyUp(KeyCode.L))
            {
                OnUpAttack();
            }

            // While the button is held, DownAttack keeps advancing the combo every 0.3 s.
            if (isDowButton)
            {
                DownAttack();
            }




            // During a dash the frame stops here, so the jump attack, combo, skill 1, rage and
            // poison logic all wait until the dash ends.
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Flash") || anim.GetCurrentAnimatorStateInfo(1).IsName("Flash"))
            {
                return;
            }

            // On the sword layer, a jump attack hits a 2 by 2 box for half damage every 0.15 s;
            // timeToJumpAttack2 gets an extra deltaTime here as well.
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("JumpAttack"))
            {
                timeToJumpAttack2 += Time.deltaTime;
                if (isWeapon1)
                {
                    if (timeToJumpAttack1 >= timeEachJumpAttack1)
                    {
                        LauchAttack(DamageWeapon1 / 2, 2f, 2f);
                        timeToJumpAttack1 = 0f;
                    }
                }

            }
            // On the gun layer, timeToJumpAttack2 gets one more extra deltaTime, so starting from
            // JumpAttack's -0.2 it reaches the 0.1 interval after roughly 0.15 s. The first tick
            // spends the single bullet charged for this jump.
            if (anim.GetCurrentAnimatorStateInfo(1).IsName("JumpAttack"))
            {
                timeToJumpAttack2 += Time.deltaTime;
                if (!isWeapon1)
                {
                    if (timeToJumpAttack2 >= timeEachJumpAttack2)
                    {
                        if (countBulletJumpShoot)
                        {
                            currentBullet--;
                            BattleManager.ins.SubBullet(currentBullet);
                            countBulletJumpShoot = false;
                        }
                        timeToJumpAttack2 = 0f;
                        TestJumpShoot();
                    }
                }
            }




            // Combo 8 deals its hits every frame until its 0.55 s window closes.
            if (isCombo8)
            {
                Combo8Hit();
            }
            // When skill 1's second phase ends, the flags and trigger are reset and the rest of
            // that frame is skipped.
            if (isSkill1_2)
            {
                timeRealTimeSkill1 += Time.deltaTime;
                if (timeRealTimeSkill1 >= timeEndSkill1)
                {
                    isSkill1 = false;
                    isSkill1_2 = false;
                    anim.SetTrigger(ParaResetSkill);
                    timeRealTimeSkill1 = 0f;
                    return;
                }
                Skill1();
            }


            // A release that is not followed by a new press within 0.25 s drops the combo back to
            // step 0.
            if (isUpbutton && Time.time - timeEachAttack > 0.25f)
            {

                isUpbutton = false;
                comboIndex = 0;
                anim.SetInteger("AttackNumber", comboIndex);
                anim.SetTrigger("ResetCombo");
                Debug.Log("test Up button");
            }
            //reset combo
            if (comboIndex < comboParams && comboIndex > 0)
            {
                if (anim.GetCurrentAnimatorStateInfo(0).IsName("ComboLast"))
                {
                    comboIndex = 0;
                    anim.SetInteger("AttackNumber", comboIndex);
                    timeToHoldAttack = 0.75f;
                }
            }


            // Rage and poison both measure elapsed time from timeSinceLevelLoad stamps set in
            // OnRage and OnPostion.
            if (isRage)
            {
                if ((Time.timeSinceLevelLoad - timeRage) > timetoRage)
                {
                    isRage = false;
                    if (rageObj != null)
                        rageObj.SetActive(false);
                }
            }
            // Poison ticks when the accumulator passes 1 s, dealing a fifth of the stored amount
            // each time until timeToPostion seconds have passed.
            if (isPostion)
            {
                if ((Time.timeSinceLevelLoad - timePostion) > timeToPostion)
                {
                    isPostion = false;
                    if (postionObj != null)
                        postionObj.SetActive(false);
                }
                else
                {
                    timeEachPostion += Time.deltaTime;
                    if (timeEachPostion > 1f)
                    {
                        timeEachPostion = 0;
                        TakeDamage(damagePostion / 5, false);
                    }
                }
            }
        }


        /// <summary>
        /// Movement is skipped during the tutorial, death, freeze, knockback, any skill flag, a
        /// Skill-tagged state or ComboLast; the order of these guards decides which state wins.
        /// </summary>
        private void FixedUpdate()
        {
            //tutorial
            if (Perloader.ins.Tutorials[2] == 0)
                return;

            if (isAlive == false)
                return;


            if (isFreeze)
                return;

            if (isForce)
                return;




            if (isSkill1 || isSkill1_2 || isSkill2 || isSkill3 || isSkill4)
            {
                return;
            }


            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Skill") || anim.GetCurrentAnimatorStateInfo(0).IsName("ComboLast"))
                return;
            // While dashing, each physics step reduces the velocity by runSpeed * 14 * deltaTime
            // and grazes the listEnemy snapshot; with a run speed of 5 and a step of 0.02, the 35
            // dash speed loses 1.4 per step.
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Flash") || anim.GetCurrentAnimatorStateInfo(1).IsName("Flash"))
            {
                isFlash = false;
                anim.SetBool("Flash", isFlash);

                rigid.velocity -= new Vector2(isFacingRight ? runSpeed * 14f * Time.deltaTime : -(runSpeed * 14f) * Time.deltaTime, 0);

                {

                    for (int i = 0; i < listEnemy.Count; i++)
                    {
                        // Towers and enemies named F6 take no dash contact damage; other enemies
                        // within 0.35 take a fifth of sword damage each physics step.
                        if (listEnemy[i].type != CONSTANTS.EnemyType.Tower && listEnemy[i].nameEnemy != CONSTANTS.EnemyName.F6)
                        {
                            if (Vector3.Distance(transform.position, listEnemy[i].transform.position) < 0.35f)
                            {
                                listEnemy[i].HitDownDamage(DamageWeapon1 / 5);
                            }
                        }
                    }
                }



                return;
            }

            // The jump velocity is reapplied each step until the Jump state starts, and then
            // isJump is cleared.
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Jump") || anim.GetCurrentAnimatorStateInfo(1).IsName("Jump"))
            {
                isJump = false;
                anim.SetBool("Jump", isJump);
            }

            // OnMove reads the joystick before the Appear and End_JumpAttack checks, so hMove
            // stays current even while those states block movement.
            OnMove(joyStick.InputDirection.x);
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Appear"))
                return;
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("End_JumpAttack"))
            {
                if (hMove < 0 && isFacingRight)
                {
                    Flip();
                }
                else if (hMove > 0 && !isFacingRight)
                {
                    Flip();
                }
                return;
            }


            if (isJump)
            {
                rigid.velocity = new Vector2(rigid.velocity.x, jumForce);
                anim.SetBool("Jump", isJump);
                comboIndex = 0;
            }
            // A dash sets its full speed and returns without applying normal run movement.
            if (isFlash)
            {
                anim.SetFloat("Speed", 0);
                anim.SetBool("Flash", isFlash);
                rigid.velocity = new Vector2(isFacingRight ? runSpeed * 7f : -(runSpeed * 7f), rigid.velocity.y);

                return;
            }
            if (hMove < 0 && isFacingRight)
            {
                Flip();
            }
            else if (hMove > 0 && !isFacingRight)
            {
                Flip();
            }
            anim.SetFloat("Speed", Mathf.Abs(hMove));
            // While a combo is in progress, the hero moves at a tenth of run speed.
            if (comboIndex > 0)
            {
                rigid.velocity = new Vector2(hMove * (runSpeed * 0.1f), rigid.velocity.y);
            }
            else
            {
                rigid.velocity = new Vector2(hMove * runSpeed, rigid.velocity.y);
            }
        }

        /// <summary>
        /// Shakes the camera and plays the entry sound, and is the only place in this class that
        /// first sets isAlive.
        /// </summary>
        public void OnAppear()
        {
            CameraExtension.Shake(Camera.main, CameraShake.Types.LOW, CameraShake.TypesAxis.All);
            PlaySoundAttack(appear);
            isAlive = true;
        }

        /// <summary>
        /// Sprite heroes flip the SpriteRenderer; Spine heroes flip the skeleton and the hit light,
        /// and flip both gun effects the opposite way.
        /// </summary>
        public virtual void Flip()
        {
            isFacingRight = !isFacingRight;
            if (spriteRenderer != null)
                spriteRenderer.flipX = isFacingRight;
            else if (skeletonAnimator != null)
            {
                skeletonAnimator.skeleton.flipX = isFacingRight;
                animLight.skeleton.flipX = isFacingRight;
                if (effectShoot1 != null && effectShoot2 != null)
                {
                    effectShoot1.skeleton.flipX = !isFacingRight;
                    effectShoot2.skeleton.flipX = !isFacingRight;
                }
            }
        }

        /// <summary>
        /// Launches the hero upward and marks the jump attack as started; the first gun shot waits
        /// for timeToJumpAttack2 to climb from -0.2. The rage object is hidden here and shown again
        /// in EndJumpAttack if rage is still active.
        /// </summary>
        public virtual void JumpAttack()
        {
            if (isAlive == false)
                return;
            if (isJumpAttack)
            {
                return;
            }


            rigid.velocity = new Vector2(rigid.velocity.x, jumForce);


            isJumpAttack = true;
            countBulletJumpShoot = true;
            timeToJumpAttack2 = -0.2f;

            if (isWeapon1)
                PlaySoundAttack(jumpAttackClip);
            else
                PlaySoundAttack(jumpShootClip);
            anim.SetTrigger("AttackJump");

            if (rageObj != null)
                rageObj.SetActive(false);
        }

        /// <summary>
        /// Reduces any joystick value to -1, 0 or 1 and ignores input while dashing; during the
        /// tutorial, any non-zero input reports step 1 as done.
        /// </summary>
        public void OnMove(float h)
        {
            if (isFlash)
                return;
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Flash"))
                return;

            if (h > 0f)
            {
                hMove = 1;
            }
            else if (h < 0f)
            {
                hMove = -1;
            }
            else
            {
                hMove = 0;
            }


            if (Perloader.ins.Tutorials[2] == 0)
            {
                if (Mathf.Abs(h) > 0)
                    TutorialInGame.ins.DoneTutorial(1);
            }
        }

        /// <summary>
        /// Only raises isJump on ground; the jump itself is applied in FixedUpdate, or in Update
        /// during tutorial step 4.
        /// </summary>
        public void OnJump()
        {
            if (isAlive == false)
            {
                return;
            }
            if (isSkill1 || isSkill1_2 || isSkill2 || isSkill3 || isSkill4)
            {
                return;
            }
            if (Perloader.ins.Tutorials[2] == 0 && TutorialInGame.ins.count != 4)
            {
                return;
            }
            if (isGround)
            {
                isJump = true;

                PlaySoundAttack(jumpClip);
            }
        }

        /// <summary>
        /// A dash needs the hero to be alive, out of skills, combos, Attack states and jump
        /// attacks, and off cooldown; the alive enemies are snapshotted then for dash contact
        /// damage.
        /// </summary>
        public void OnFlash()
        {
            if (isAlive == false)
            {
                return;
            }
            if (isSkill1 || isSkill1_2 || isSkill2 || isSkill3 || isSkill4)
            {
                return;
            }
            if (comboIndex > 0)
            {
                return;
            }
            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack"))
            {
                return;
            }

            if (isJumpAttack)
            {
                return;
            }
            if (Perloader.ins.Tutorials[2] == 0 && TutorialInGame.ins.count != 5)
            {
                return;
            }



            if (timeFlash >= timePerFlash)
            {
                isFlash = true;
                timeFlash = 0f;

                PlaySoundAttack(flashClip);

                BattleManager.ins.OnFlash();

                listEnemy = SpawnEnemyManager.ins.GetEnemyAlive();
            }
        }

        /// <summary>
        /// Each counted press, at least 0.1 s apart, moves the sword combo forward or starts a jump
        /// attack in the air. With 4 steps, presses send AttackNumber 1, 2, 3 and 4; after the 4th,
        /// comboIndex wraps to 0, so the next press sends 1.
        /// </summary>
        public virtual void OnDownAttack()
        {
            if (isAlive == false)
                return;
            if (isFreeze)
                return;
            if (Perloader.ins.Tutorials[2] == 0)
            {
                if (TutorialInGame.ins.count == 2)
                {
                    TutorialInGame.ins.DoneTutorial(2);
                }
                else
                    return;
            }

            if (isWeapon1 == false)
            {
                isWeapon1 = true;
                anim.SetLayerWeight(1, 0f);
            }



            if (timeToAttack >= timePerAttack)
            {
                timeToAttack = 0f;
                isDowButton = true;
                if (isUpbutton)
                    isUpbutton = false;
                if (!isGround)
                {
                    JumpAttack();
                    return;
                }

                if (comboIndex < comboParams)
                {
                    comboIndex++;
                    anim.SetInteger("AttackNumber", comboIndex);
                    resetTimer = 0f;
                    if (comboIndex == comboParams)
                        comboIndex = 0;
                }

            }
        }

        /// <summary>
        /// Release starts the 0.25 s window that Update uses to reset the combo.
        /// </summary>
        public virtual void OnUpAttack()
        {
            if (isDowButton)
            {
                isUpbutton = true;
                isDowButton = false;
                timeToHoldAttack = 0f;
                anim.SetTrigger("ResetCombo");
                timeEachAttack = Time.time;
                Debug.Log("Test UP Attack");

            }
        }

        /// <summary>
        /// Holding advances one combo step per 0.3 s, but never while an Attack or Skill state
        /// plays, and unlike a press it does not wrap after the last step.
        /// </summary>
        public virtual void DownAttack()
        {
            if (Perloader.ins.Tutorials[2] == 0)
            {
                return;
            }

            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Skill") || anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack"))
                return;
            if (isFreeze)
                return;
            timeToHoldAttack += Time.deltaTime;
            if (comboIndex < comboParams)
            {
                if (timeToHoldAttack >= 0.3f)
                {
                    comboIndex++;
                    anim.SetInteger("AttackNumber", comboIndex);
                    resetTimer = 0f;
                    timeToHoldAttack = 0f;
                }
            }
        }

        /// <summary>
        /// Hits are ignored when the hero is dead, in a Skill state or dashing. Random.Range(0,
        /// 101) draws an int from 0 to 100, so a dodge value of 5 avoids 5 of 101 outcomes. The
        /// popup shows the amount before defence is applied.
        /// </summary>
        public void TakeDamage(float amount, bool critical)
        {

            if (isAlive == false)
                return;
            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Skill") || anim.GetCurrentAnimatorStateInfo(0).IsName("Flash") || anim.GetCurrentAnimatorStateInfo(1).IsName("Flash"))
                return;

            if (UnityEngine.Random.Range(0, 101) < defMissNumber)
            {

                CombatTextManager.ins.Show("Miss", 32, critical ? Color.red : Color.yellow, new Vector3(transform.position.x + UnityEngine.Random.Range(-0.25f, 0.25f), transform.position.y + UnityEngine.Random.Range(1.25f, 2), 0), CONSTANTS.TwoY, 0.75f);
                return;
            }

            // Applies the defence fraction and floors health at 0; 200 damage with defNumber 0.1
            // removes 180.
            if (currenthitPoint > amount - (amount * defNumber))
                currenthitPoint -= amount - (amount * defNumber);
            else
                currenthitPoint = 0f;


            BattleManager.ins.BarHitPoint();
            // The first time health falls to a fifth of the maximum or lower, rage starts
            // automatically.
            if (currenthitPoint <= maxhitPoint / 5f && !isRage20)
            {
                OnRage();
                isRage20 = true;
            }
            CombatTextManager.ins.ShowImageHero(Mathf.RoundToInt(amount), new Vector3(transform.position.x + UnityEngine.Random.Range(-0.25f, 0.25f), transform.position.y + UnityEngine.Random.Range(1.25f, 2), 0), CONSTANTS.TwoY, 0.75f);
            unitAnim.OnFlashRoutine();


            // The hit reaction animation plays only from an Idel-tagged state, so it never
            // interrupts attacks.
            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Idel"))
                anim.SetTrigger("BeHit");
            animLight.AnimationState.SetAnimation(0, AnimationName, false);
            PlaySoundHit(hitClip);
            if (currenthitPoint <= 0)
            {
                Die();
            }
        }

        /// <summary>
        /// Each call restarts the rage window, so repeated calls extend it.
        /// </summary>
        public void OnRage()
        {
            timeRage = Time.timeSinceLevelLoad;
            isRage = true;
            if (rageObj != null)
                rageObj.SetActive(true);
        }

        /// <summary>
        /// amount is the whole poison; each tick deals amount / 5, so 50 gives 10 per tick.
        /// </summary>
        public void OnPostion(float amount)
        {
            timePostion = Time.timeSinceLevelLoad;
            isPostion = true;
            damagePostion = amount;
            timeEachPostion = 0f;
            if (postionObj != null)
                postionObj.SetActive(true);
        }

        /// <summary>
        /// Freeze is refused while dead or using a skill; it clears the combo and lasts until
        /// OffFreeze is called.
        /// </summary>
        public void OnFreeze()
        {
            if (isAlive == false)
                return;
            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Skill"))
                return;
            if (isSkill1 || isSkill1_2 || isSkill2 || isSkill3 || isSkill4)
                return;
            isFreeze = true;
            comboIndex = 0;
            anim.SetInteger("AttackNumber", comboIndex);
            timeToHoldAttack = 0.75f;
            freezeObj.sprite = CreateFreeze();
            freezeObj.gameObject.SetActive(true);

            BattleManager.ins.BeFreeze();
        }

        public void OffFreeze()
        {
            isFreeze = false;
            freezeObj.gameObject.SetActive(false);
        }

        /// <summary>
        /// amount is a signed horizontal velocity; FixedUpdate leaves it untouched until the
        /// knockback time runs out.
        /// </summary>
        public void OnForce(float amount)
        {
            if (isAlive == false)
                return;
            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Skill"))
                return;
            isForce = true;
            rigid.velocity = new Vector2(amount, rigid.velocity.y);
        }

        private Sprite CreateFreeze()
        {
            return Resources.Load<Sprite>("Prefabs/Freeze/bang");
        }

        public bool IsFreeze()
        {
            return isFreeze;
        }



        /// <summary>
        /// Slows BattleManager's animation speed to 0.2, plays the death animation and hides the
        /// rage, poison and freeze overlays; the choice between losing and reviving is left to
        /// OnDeath.
        /// </summary>
        public virtual void Die()
        {
            anim.SetLayerWeight(1, 0f);

            BattleManager.ins.SpeedAnimation.Invoke(0.2f);
            anim.SetFloat("Speed", 0f);
            anim.SetBool("IsDead", true);
            anim.SetTrigger("Dead");
            isAlive = false;
            isJump = false;
            anim.SetBool("Jump", isJump);
            PlaySoundHit(dieClip);
            Debug.Log("Test Die");
            if (rageObj != null)
                rageObj.SetActive(false);
            if (postionObj != null)
                postionObj.SetActive(false);
            if (freezeObj != null)
            {
                freezeObj.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Losing is final in the Arena, on map 1 of world 1, or once countRevive exceeds 1; since
        /// OnRevive increments it, the hero gets two revives and loses on the third death.
        /// </summary>
        public void OnDeath()
        {
            if (countRevive > 1 || BattleManager.ins.typeManager == CONSTANTS.TypeManager.Arena || (LevelManager.ins.indexMapBattle == 1 && LevelManager.ins.indexWorld == 1))
            {
                ReallyDeath();
            }
            else
            {
                BattleManager.ins.OnRevive();
            }
        }

        /// <summary>
        /// A gold revive restores 30% of max health plus modifiedRevive percent, and any other
        /// revive restores 50%; for example, 1000 max health with a gold revive gives 300. Control
        /// returns one second later through WaitRevive.
        /// </summary>
        public void OnRevive(bool isGold)
        {
            LauchHero();
            BattleManager.ins.SpeedAnimation.Invoke(1f);
            anim.Play("Appear");

            if (isGold)
                currenthitPoint = maxhitPoint * (0.30f + (modifiedRevive / 100f));
            else
                currenthitPoint = maxhitPoint * (0.50f + (modifiedRevive / 100f));
            countRevive++;
            BattleManager.ins.BarHitPoint();
            PlaySoundAttack(reviveClip);
            StartCoroutine(WaitRevive());
        }

        IEnumerator WaitRevive()
        {
            yield return new WaitForSeconds(1f);
            isAlive = true;
        }


        public void ReallyDeath()
        {
            BattleManager.ins.Lose();
        }

        /// <summary>
        /// Looks up unitAnim again so that it works even before Start has run.
        /// </summary>
        public void SetSpeedAnimation(float speed)
        {
            unitAnim = GetComponentInChildren<UnitAnimation>();
            unitAnim.SetSpeedAnimation(speed);
        }


        /// <summary>
        /// Hits in two passes: first every alive enemy within 0.75 of the hero, then the
        /// Enemy-layer colliders in an x by y box at the sword bone, skipping those already hit.
        /// count tallies true results from enemy TakeDamage. Only when the box finds no enemies
        /// does it check the AdsNative layer.
        /// </summary>
        public virtual void LauchAttack(float damage, float x, float y)
        {
            int count = 0;
            List<UnitEnemyObject> hitCloseBy = new List<UnitEnemyObject>();
            List<UnitEnemyObject> listEnemy = SpawnEnemyManager.ins.GetEnemyAlive();
            for (int i = 0; i < listEnemy.Count; i++)
            {
                if (Vector3.Distance(transform.position, listEnemy[i].transform.position) < 0.75f)
                {
                    // A crit adds 40% to this enemy's damage only.
                    bool isCrit = IsCrit();
                    float damageEnemy = isCrit ? damage + (damage * 0.4f) : damage;
                    if (listEnemy[i].TakeDamage(damageEnemy, isCrit, enemyTakeDown.Contains(listEnemy[i]), false))
                        count++;
                    enemyTakeDown.Clear();
                    enemyTakeDown.Add(listEnemy[i]);
                    hitCloseBy.Add(listEnemy[i]);
                }
            }

            // The box is axis-aligned with zero rotation and centred on the sword bone, so its
            // size sets the reach in both directions.
            Collider2D[] listCol = Physics2D.OverlapBoxAll(SwordPostion, new Vector2(x, y), 0f, LayerMask.GetMask("Enemy"));
            if (listCol.Length > 0)
            {
                foreach (Collider2D col in listCol)
                {
                    UnitEnemyObject unit = col.GetComponent<UnitEnemyObject>();
                    // An enemy already hit at close range is not hit again by the same swing.
                    if (hitCloseBy.Contains(unit))
                        continue;
                    bool isCrit = IsCrit();
                    float damageEnemy = isCrit ? damage + (damage * 0.4f) : damage;
                    if (unit.TakeDamage(damageEnemy, isCrit, enemyTakeDown.Contains(unit), false))
                        count++;
                    enemyTakeDown.Clear();
                    enemyTakeDown.Add(unit);
                }
            }

            // Keeps the best single-swing total across all calls.
            if (count > countKillOneHit)
            {
                countKillOneHit = count;
            }
            if (listCol.Length <= 0)
            {
                Collider2D col = Physics2D.OverlapBox(SwordPostion, new Vector2(x, y), 0f, LayerMask.GetMask("AdsNative"));
                if (col != null)
                    col.GetComponent<NativeAdsScript>().OnOpen();
            }
        }

        /// <summary>
        /// Hits every alive enemy within 2.75 of a point two halfOneX ahead of the facing side,
        /// using combo 6 damage with the usual 40% crit bonus.
        /// </summary>
        public void AttackCombo5()
        {


            CameraExtension.Shake(Camera.main, CameraShake.Types.LOW, CameraShake.TypesAxis.All);
            List<UnitEnemyObject> listEnemy = SpawnEnemyManager.ins.GetEnemyAlive();
            PlaySoundAttack(attackRange);
            for (int i = 0; i < listEnemy.Count; i++)
            {
                if (Vector3.Distance(transform.position + (isFacingRight ? CONSTANTS.halfOneX * 2 : -CONSTANTS.halfOneX * 2), listEnemy[i].transform.position) < radiusCombo5Attack)
                {
                    bool isCrit = IsCrit();
                    float damage;
                    if (isCrit)
                    {
                        damage = (DamageCombo6 + (DamageCombo6 * 0.4f));
                    }
                    else
                    {
                        damage = DamageCombo6;
                    }

                    listEnemy[i].TakeDamage(damage, isCrit, enemyTakeDown.Contains(listEnemy[i]), false);
                    enemyTakeDown.Clear();
                    enemyTakeDown.Add(listEnemy[i]);
                }
            }
        }

        /// <summary>
        /// Opens a 0.55 s window in which Combo8Hit runs on every Update frame, so the number of
        /// hits depends on frame rate; at 60 fps that is about 33.
        /// </summary>
        public void OnCombo8()
        {
            isCombo8 = true;
            timeCombo8 = Time.time;
            PlaySoundAttack(attackClip[3]);
            Debug.Log("test combo 8");
        }

        void Combo8Hit()
        {
            // Each enemy collider in the small box at the combo bone takes a quarter of sword
            // damage per frame, with no crit roll.
            Collider2D[] listCol = Physics2D.OverlapBoxAll(Combo5Postion, new Vector2(0.5f, 1f), 0f, LayerMask.GetMask("Enemy"));
            if (listCol.Length > 0)
            {
                foreach (Collider2D col in listCol)
                {
                    col.GetComponent<UnitEnemyObject>().TakeDamage(DamageWeapon1 / 4, false, false, false);
                }
            }

            if ((Time.time - timeCombo8) >= timeToCombo8)
            {
                isCombo8 = false;
            }

            Debug.Log("test combo  //////");


        }

        /// <summary>
        /// The landing hit deals a third of sword damage within radius 1 of a point one halfOneX
        /// ahead, and shows the rage object again if rage is still running.
        /// </summary>
        public void EndJumpAttack()
        {

            PlaySoundAttack(endJumpAttackClip);
            CameraExtension.Shake(Camera.main, CameraShake.Types.LOW, CameraShake.TypesAxis.All);
            List<UnitEnemyObject> listEnemy = SpawnEnemyManager.ins.GetEnemyAlive();
            for (int i = 0; i < listEnemy.Count; i++)
            {
                if (Vector3.Distance(transform.position + (isFacingRight ? CONSTANTS.halfOneX : -CONSTANTS.halfOneX), listEnemy[i].transform.position) < radiusEndJumpAttack)
                {
                    listEnemy[i].TakeDamage(DamageWeapon1 / 3, false, enemyTakeDown.Contains(listEnemy[i]), false);
                    enemyTakeDown.Clear();
                    enemyTakeDown.Add(listEnemy[i]);
                }
            }

            if (isRage)
            {
                if (rageObj != null)
                    rageObj.SetActive(true);
            }
        }

        /// <summary>
        /// The OnHitAttack variants differ only in damage, box width and height, and sound clip;
        /// for example, OnHitAttack4 uses combo 4 damage in a 7 by 2 box and plays no sound.
        /// </summary>
        public virtual void OnHitAttack()
        {
            LauchAttack(DamageWeapon1, 1.5f, 2f);
            PlaySoundAttack(attackClip[0]);
        }
        public virtual void OnHitAttack2_4()
        {
            LauchAttack(DamageWeapon1, 2f, 2.5f);
            PlaySoundAttack(attackClip[0]);
        }

        public virtual void OnHitAttack5()
        {
            LauchAttack(DamageWeapon1, 5.5f, 2f);
            PlaySoundAttack(attackClip[2]);
        }

        public virtual void OnHitAttack4()
        {
            LauchAttack(DamageCombo4, 7f, 2f);
        }

        public virtual void OnHitAttack2()
        {
            LauchAttack(DamageWeapon1, 3f, 2.5f);
            PlaySoundAttack(attackClip[1]);
        }

        public void OnHitAttack2_10()
        {
            LauchAttack(DamageWeapon1, 2f, 2.5f);
            PlaySoundAttack(attackClip[4]);
        }

        public void OnHitAttack2_10_2()
        {
            LauchAttack(DamageWeapon1, 2f, 2.5f);
        }

        /// <summary>
        /// Starts skill 1 if the hero is alive, not frozen, not jumping or dashing, past the
        /// tutorial gate and off cooldown. It switches to the sword, pauses the battle through
        /// OnEffectSkill and stops movement; damage begins only when OnMakeDamageSkill1 is called.
        /// </summary>
        public virtual void OnSkill1()
        {
            if (isAlive == false)
                return;
            if (isFreeze)
                return;
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Jump") || anim.GetCurrentAnimatorStateInfo(0).IsName("Flash"))
                return;
            if (Perloader.ins.Tutorials[2] == 0)
            {
                if (TutorialInGame.ins.count == 6)
                {
                    TutorialInGame.ins.DoneTutorial(6);
                }
                else
                    return;
            }
            if (timeSkill1 >= timetoSkill1)
            {
                if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Skill"))
                    return;

                if (isWeapon1 == false)
                {
                    isWeapon1 = true;
                    anim.SetLayerWeight(1, 0f);
                }


                isSkill1 = true;
                timeSkill1 = 0f;

                BattleManager.ins.OnSkill1();
                anim.SetTrigger("Skill1");

                OnEffectSkill();

                FixMoveWhenUseSkill();

            }
        }

        /// <summary>
        /// Ends the frozen first phase and starts the 5 s second phase once, snapshotting the alive
        /// enemies. Setting the tick timer to its interval makes the first damage tick land on the
        /// next Skill1 call.
        /// </summary>
        public virtual void OnMakeDamageSkill1()
        {
            PlaySoundAttack(skillClips[0]);
            if (isSkill1)
            {
                OffEffectSkill();
                isSkill1 = false;
            }
            if (!isSkill1_2)
            {

                isSkill1_2 = true;
                listEnemy = SpawnEnemyManager.ins.GetEnemyAlive();
                Debug.Log("Test IsSkill1_2");

            }
            _timeEachSkill1 = timeEachSkill1;

        }

        /// <summary>
        /// The hero keeps moving at 1.37 times run speed. Every 0.25 s, each snapshotted enemy
        /// within 3.5 horizontally and 1 vertically takes skill 1 damage without a crit roll.
        /// </summary>
        void Skill1()
        {


            _timeEachSkill1 += Time.deltaTime;
            OnMove(joyStick.InputDirection.x);
            rigid.velocity = new Vector2(hMove * (runSpeed * 1.37f), rigid.velocity.y);

            if (_timeEachSkill1 >= timeEachSkill1)
            {

                for (int i = 0; i < listEnemy.Count; i++)
                {
                    if (Mathf.Abs(transform.position.x - listEnemy[i].transform.position.x) < radiusSkill1)
                    {

                        if (Mathf.Abs(transform.position.y - listEnemy[i].transform.position.y) < 1f)
                        {

                            listEnemy[i].TakeDamage(DamageSkill1, false, false, false);

                        }
                    }
                }
                _timeEachSkill1 = 0f;
            }

        }

        /// <summary>
        /// Like OnSkill1, but it also needs two unlocked skills and has no tutorial gate; the
        /// effect itself starts later in TurnOnSkill2.
        /// </summary>
        public virtual void OnSkill2()
        {
            if (isAlive == false)
                return;
            if (isFreeze)
                return;
            if (numberSkillUnlock < 2)
            {
                return;
            }
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Jump") || anim.GetCurrentAnimatorStateInfo(0).IsName("Flash"))
                return;

            if (timeSkill2 >= timetoSkill2)
            {
                if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Skill"))
                    return;

                if (isWeapon1 == false)
                {
                    isWeapon1 = true;
                    anim.SetLayerWeight(1, 0f);
                }



                isSkill2 = true;
                timeSkill2 = 0f;

                BattleManager.ins.OnSkill2();

                FixMoveWhenUseSkill();

                anim.SetTrigger("Skill2");
                OnEffectSkill();

            }

        }

        /// <summary>
        /// Hands the facing direction and skill 2 damage to the skill2 component, which does the
        /// hitting, then ends the skill pause.
        /// </summary>
        public virtual void TurnOnSkill2()
        {
            PlaySoundAttack(skillClips[1]);
            skill2.SetAnim(isFacingRight, DamageSkill2);

            isSkill2 = false;
            OffEffectSkill();
        }

        public virtual void TurnOffSkill2()
        {
            isSkill2 = false;

        }

        void Skill2()
        {


        }

        /// <summary>
        /// Needs three unlocked skills; unlike skills 1 and 2, its sound plays when the skill
        /// starts.
        /// </summary>
        public virtual void OnSkill3()
        {
            if (isAlive == false)
                return;
            if (isFreeze)
                return;
            Debug.Log(numberSkillUnlock);
            if (numberSkillUnlock < 3)
            {

                return;
            }
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Jump") || anim.GetCurrentAnimatorStateInfo(0).IsName("Flash"))
                return;

            if (timeSkill3 >= timetoSkill3)
            {
                if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Skill"))
                    return;

                if (isWeapon1 == false)
                {
                    isWeapon1 = true;
                    anim.SetLayerWeight(1, 0f);
                }



                isSkill3 = true;
                timeSkill3 = 0f;

                anim.SetTrigger("Skill3");
                BattleManager.ins.OnSkill3();

                PlaySoundAttack(skillClips[2]);
                FixMoveWhenUseSkill();
                OnEffectSkill();
                Debug.Log("test Skill 3 ");
            }
        }

        /// <summary>
        /// Deals skill 3 damage to every alive enemy within 6 units, on both sides of the hero,
        /// then plays the separate skill 3 animation.
        /// </summary>
        public virtual void MakeDamageSkill3()
        {
            OffEffectSkill();
            List<UnitEnemyObject> listEnemy = SpawnEnemyManager.ins.GetEnemyAlive();
            for (int i = 0; i < listEnemy.Count; i++)
            {

                if (Vector3.Distance(transform.position, listEnemy[i].transform.position) < radiusSkill3)
                {

                    listEnemy[i].TakeDamage(DamageSkill3, false, false, false);

                }
            }
            if (skill3 != null)
                skill3.AnimationState.SetAnimation(0, "War_Skill_03", false);
            isSkill3 = false;
        }

        /// <summary>
        /// Needs all four skills unlocked, with a default cooldown of 120 s before valueSkill[15]
        /// is applied.
        /// </summary>
        public virtual void OnSkill4()
        {
            if (isAlive == false)
                return;
            if (isFreeze)
                return;
            if (numberSkillUnlock < 4)
            {

                return;
            }

            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Jump") || anim.GetCurrentAnimatorStateInfo(0).IsName("Flash"))
                return;
            if (timeSkill4 >= timetoSkill4)
            {
                if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Skill"))
                    return;

                if (isWeapon1 == false)
                {
                    isWeapon1 = true;
                    anim.SetLayerWeight(1, 0f);
                }


                isSkill4 = true;
                timeSkill4 = 0f;

                anim.SetTrigger("Skill4");
                BattleManager.ins.OnSkill4();
                FixMoveWhenUseSkill();
                OnEffectSkill();
                PlaySoundAttack(skillClips[3]);
            }

        }

        /// <summary>
        /// Ends the skill pause, asks BattleManager to switch to the demon form, and sets isAlive
        /// false so this hero stops updating.
        /// </summary>
        public void MakeSkill4()
        {
            OffEffectSkill();
            BattleManager.ins.WhenChangeDemon();
            isAlive = false;
            isSkill4 = false;
        }

        /// <summary>
        /// Zeroes speed, velocity and hMove so that a skill starts from a standstill.
        /// </summary>
        public void FixMoveWhenUseSkill()
        {
            anim.SetFloat("Speed", 0f);
            rigid.velocity = Vector2.zero;
            hMove = 0;
        }


        #region TouchAndAction


        /// <summary>
        /// Switches to the gun layer and needs bullets; in the air it starts a jump attack instead.
        /// If layer 1 is already in War_Jump_Gun and the shot cooldown allows, it fires through
        /// Shotting1; otherwise it sets IsShoot, and bullets are then spent in Shotting1 and
        /// Shotting2.
        /// </summary>
        public virtual void OnDownAttack2()
        {
            if (isAlive == false)
                return;
            if (isFreeze)
                return;

            if (isJumpAttack)
                return;
            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack") || anim.GetCurrentAnimatorStateInfo(0).IsTag("Skill"))
                return;

            if (Perloader.ins.Tutorials[2] == 0)
            {
                if (TutorialInGame.ins.count == 3)
                {
                    TutorialInGame.ins.DoneTutorial(3);
                }
                else
                    return;
            }

            if (isWeapon1)
            {
                anim.SetLayerWeight(1, 1f);
                isWeapon1 = false;
            }



            if (currentBullet <= 0)
                return;
            if (!isGround)
            {
                JumpAttack();
                return;
            }
            if (isShoot == false)
            {
                if (anim.GetCurrentAnimatorStateInfo(1).IsName("War_Jump_Gun") && timeShot >= timeBetweenBullets)
                {
                    Shotting1();

                    isShoot = true;

                    timeShot = 0f;
                    Debug.Log("Jump shoot");
                    return;
                }

            }

            if (isShoot == false && timeShot >= timeBetweenBullets)
            {
                isShoot = true;
                anim.SetBool("IsShoot", isShoot);
                timeShot = 0f;
            }
        }

        /// <summary>
        /// Releasing the gun button clears IsShoot so the animator stops shooting.
        /// </summary>
        public virtual void OnUpAttack2()
        {
            if (isShoot == true)
            {
                isShoot = false;
                anim.SetBool("IsShoot", isShoot);
            }
        }

        /// <summary>
        /// Aims from the first gun bone toward posFireShoot and rotates both the bullet and the
        /// muzzle effect to that angle; this method spends no bullet.
        /// </summary>
        public void TestJumpShoot()
        {
            Vector2 difference = posFireShoot.position - Shoot1Postion;
            float rotZ = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;
            Quaternion rot = Quaternion.AngleAxis(rotZ, Vector3.forward);

            CreateShootInJump(difference, posFireShoot.position, rot, true);
            CreateEffectShoot(posFireShoot.position, rot);
        }

        /// <summary>
        /// Spends one bullet and places the muzzle effect at the bone, shifted back by halfOneX
        /// when the hero faces left.
        /// </summary>
        public void Shotting1()
        {
            if (currentBullet <= 0)
                return;
            currentBullet--;
            BattleManager.ins.SubBullet(currentBullet);
            effectShoot1.AnimationState.SetAnimation(0, "animation", false);
            effectShoot1.transform.parent.position = isFacingRight ? Shoot1Postion : Shoot1Postion - CONSTANTS.halfOneX;
            CreateShootProjectile(true, isFacingRight ? Vector2.right : Vector2.left);
        }

        public void Shotting2()
        {
            if (currentBullet <= 0)
                return;
            currentBullet--;
            BattleManager.ins.SubBullet(currentBullet);
            effectShoot2.AnimationState.SetAnimation(0, "animation", false);
            effectShoot2.transform.parent.position = isFacingRight ? Shoot2Postion : Shoot2Postion - CONSTANTS.halfOneX;
            CreateShootProjectile(false, isFacingRight ? Vector2.right : Vector2.left);
        }

        /// <summary>
        /// Rolls the gun crit for a 40% bonus, applies a force of 180 along the facing direction
        /// and places the bullet at the chosen gun bone.
        /// </summary>
        void CreateShootProjectile(bool isPos1, Vector3 dic)
        {
            GameObject go = BattleManager.ins.CreateProjectile("ShotGun");
            var isCrit = IsCrit2();
            float damage;
            if (isCrit)
            {
                damage = (totalDamageWeapon2 + (totalDamageWeapon2 * 0.4f));
            }
            else
            {
                damage = totalDamageWeapon2;
            }



            go.GetComponent<ShotProjectileObject>().LauchProjectile(dic, isFacingRight, damage, isCrit);
            go.GetComponent<Rigidbody2D>().AddForce(dic * 180);
            go.transform.position = isPos1 ? Shoot1Postion : Shoot2Postion;

            PlaySoundAttack(shootClip);
        }

        /// <summary>
        /// The force is the unnormalised aim vector times 250, so the bullet's speed grows with the
        /// distance between the bone and posFireShoot.
        /// </summary>
        void CreateShootInJump(Vector3 dic, Vector3 pos, Quaternion rotation, bool isRight)
        {
            GameObject go = BattleManager.ins.CreateProjectile("ShotGun");
            var isCrit = IsCrit2();

            float damage;
            if (isCrit)
            {
                damage = (totalDamageWeapon2 + (totalDamageWeapon2 * 0.4f));
            }
            else
            {
                damage = totalDamageWeapon2;
            }
            go.GetComponent<ShotProjectileObject>().LauchProjectile(dic, isRight, damage, isCrit);
            go.GetComponent<Rigidbody2D>().AddForce(dic * 250);
            go.transform.position = pos;
            go.transform.rotation = rotation;


        }
        /// <summary>
        /// Spawns the gun muzzle effect at the given pose and parents it under BattleManager.
        /// </summary>
        void CreateEffectShoot(Vector3 pos, Quaternion rot)
        {
            GameObject go = BattleManager.ins.CreateVFX("EffectGun");
            go.GetComponent<EffectHitScripts>().LauchEffect();
            go.transform.position = pos;
            go.transform.rotation = rot;
            go.transform.SetParent(BattleManager.ins.transform);
        }

        #endregion

        public void SetStats(float hitpoint, float maxhitPoint)
        {
            currenthitPoint = hitpoint;
            this.maxhitPoint = maxhitPoint;
        }

        /// <summary>
        /// Both audio helpers skip null clips; attack and hit sounds use separate sources, and Win
        /// stops only the attack source.
        /// </summary>
        public void PlaySoundAttack(AudioClip clip)
        {
            if (clip != null)
                audioSourceAttack.PlayOneShot(clip);
        }

        public void PlaySoundHit(AudioClip clip)
        {
            if (clip != null)
                audioSourceHit.PlayOneShot(clip);
        }

        /// <summary>
        /// Pauses the battle by setting BattleManager's animation speed to 0, while keeping the
        /// hero's own Animator at speed 1, and disables every enemy alive at this moment;
        /// OffEffectSkill re-enables only the enemies alive when it runs.
        /// </summary>
        protected void OnEffectSkill()
        {
            BattleManager.ins.SpeedAnimation.Invoke(0f);
            anim.speed = 1f;
            List<UnitEnemyObject> listenemy = SpawnEnemyManager.ins.GetEnemyAlive();
            for (int i = 0; i < listenemy.Count; i++)
            {
                listenemy[i].isCanDo = false;
            }
            BattleManager.ins.OpenEffectSkill();
        }

        protected void OffEffectSkill()
        {
            // Restores battle speed to 1 and lets the enemies that are currently alive act again.
            BattleManager.ins.SpeedAnimation.Invoke(1f);
            List<UnitEnemyObject> listenemy = SpawnEnemyManager.ins.GetEnemyAlive();
            for (int i = 0; i < listenemy.Count; i++)
            {
                listenemy[i].isCanDo = true;
            }
            BattleManager.ins.OffEffectSkill();
        }

        public void BeAttackByE7()
        {
        }


        //Adtionnal
        public void AddExp(int exp)
        {
            // A level-up resets experience to 0 and discards any overflow, so one call raises at
            // most one level; 90 of 100 plus 30 gives the next level with 0 experience.
            currentExp += exp;
            if (currentExp >= maxExp)
            {
                currentExp = 0;
                level += 1;
                maxExp = CONSTANTS.ExpLevel[level - 1];
                BattleManager.ins.BarExpFristTime();
            }
        }

        /// <summary>
        /// Heals a percent of max health, raised by valueSkill[14], and caps the result at max; 20
        /// with a bonus of 5 heals 250 of 1000.
        /// </summary>
        public virtual void AddHealth(int health)
        {
            if (isAlive)
            {
                currenthitPoint += (maxhitPoint * ((health + valueSkill[14]) / 100f));

                if (currenthitPoint >= maxhitPoint)
                    currenthitPoint = maxhitPoint;

                BattleManager.ins.BarHitPoint();
            }
        }

        /// <summary>
        /// Random.Range(1f, 100f) is a float roll compared with the crit percent; separately, enemy
        /// combo counts 10, 20, 30 and so on (or 5, 10 and so on with booster 5) always crit.
        /// </summary>
        public bool IsCrit()
        {
            if (UnityEngine.Random.Range(1f, 100f) <= ispercentCrit1 || ((BattleManager.ins.comboEnemy % numberComboToCrit == 0) && BattleManager.ins.comboEnemy >= numberComboToCrit))
                return true;
            return false;
        }

        /// <summary>
        /// The gun crit uses its own percent, and its combo rule is fixed at every 10th combo.
        /// </summary>
        public bool IsCrit2()
        {
            if (UnityEngine.Random.Range(1f, 100f) <= ispercentCrit2 || (BattleManager.ins.comboEnemy % 10 == 0) && BattleManager.ins.comboEnemy >= 10)
                return true;
            return false;
        }

        #region Lau

        /// <summary>
        /// Random.Range(1, 4) returns 1, 2 or 3; 1 selects the 7-step combo and the others the
        /// 4-step combo, and the Animator receives the same number.
        /// </summary>
        public virtual void RandomCombo()
        {
            comboNumber = UnityEngine.Random.Range(1, 4);
            if (comboNumber == 1)
            {
                comboParams = 7;
            }
            else if (comboNumber == 2)
            {
                comboParams = 4;
            }
            else
                comboParams = 4;
            anim.SetInteger("ComboNumber", comboNumber);
            Debug.Log(comboNumber.ToString() + "////");
        }

        #endregion

        /// <summary>
        /// Shows the rank-up text just above the hero and plays its sound; Start subscribes this to
        /// Perloader's OnRankUp event.
        /// </summary>
        protected void SpawnRankUp()
        {
            CombatTextManager.ins.ShowRankUp(new Vector3(transform.position.x + UnityEngine.Random.Range(-0.25f, 0.25f), transform.position.y + UnityEngine.Random.Range(1.25f, 2), 0), CONSTANTS.TwoY, 2);
            PlaySoundHit(rankUpClip);

        }

        /// <summary>
        /// Plays the win animation and clears isAlive, so every later update and input handler
        /// stops.
        /// </summary>
        public void Win()
        {
            anim.SetTrigger("Win");
            isAlive = false;
            audioSourceAttack.Stop();
            Debug.Log("Hero Win");
        }

        /// <summary>
        /// Loads the weapon asset from the Resources path Weapon/ followed by the given name.
        /// </summary>
        private DB.Weapon LoadWeapon(string nameWeapon)
        {
            return Resources.Load<DB.Weapon>(string.Format("Weapon/{0}", nameWeapon));
        }

        /// <summary>
        /// These demon and hero-change hooks are empty here; a derived hero can override them.
        /// </summary>
        public virtual void AttackCombo3Demon()
        {
        }

        public virtual void Skill1Demon()
        {
        }


        public virtual void Skill2Demon()
        {
        }

        public virtual void Skill3Demon()
        {

        }

        public virtual void WhenChangeHero()
        {

        }
    }
}
