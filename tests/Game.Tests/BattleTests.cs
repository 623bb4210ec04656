/*
 * Battle tests for the hero's own controls and attacks: saved progress turned into stats, the
 * in-game tutorial's steps, joystick movement, jump and dash cooldowns, the attack combo, melee
 * and crit damage, shooting and the four skills. Inputs arrive as Run commands such as down, up,
 * drag and key. Animation states and events are played or sent by hand, so each step happens at a
 * known moment.
 */
using System.Linq;
using BRITEVEX.Battle;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class BattleTests : Play
    {
        static Animator Body => Find("Hero/Body").GetComponent<Animator>();
        static float X(string path) => Find(path).transform.position.x;

        [Fact]
        public void BattleStartsFromTheSavedProgress()
        {
            Battle(p => { p.levelHealth = 3; p.Exp = 50; p.hero1WeaponChoose = "WP1.1Lv1"; p.SkillLevel[4] = 1; });
            // With this progress the hero must have 612 hit points (600 × 1.02) and weapon damage
            // 30.4 (20 × 1.02 + 10). Skill slot 4 at level 1 unlocks a second skill.
            Assert.Equal(600 * 1.02f, Hero.maxhitPoint, 2);
            Assert.Equal(20 * 1.02f + 10, Field(Hero, "damageWeapon1"), 2);
            Assert.Equal(2, Hero.numberSkillUnlock);
            Assert.True(BattleManager.ins.isPlay);
            Assert.Equal("100%", Text("HealthBar/Text"));
            Assert.Equal("50%", Text("ExpBar/Text"));
            Assert.Equal("22", Text("BulletText"));
            Assert.False(Active("TutorialInGame"));
        }

        [Fact]
        public void TutorialLetsThroughOnlyTheCurrentStep()
        {
            // The scene is loaded with Load instead of Battle, and the tutorial is expected to
            // open once the hero has appeared.
            Load("Battle");
            Run("frames 2", "send Hero OnAppear", "tap");
            Assert.True(Active("TutorialInGame/Step1"));
            // Attacking is not the current step, so Step1 must stay.
            Run("down BtnAttack", "up BtnAttack");
            Assert.True(Active("TutorialInGame/Step1"));
            Run("drag Joystick 1 0", "up Joystick", "down BtnAttack", "up BtnAttack", "down BtnShoot", "up BtnShoot");
            Assert.True(Active("TutorialInGame/Step4"));
            Run("down BtnFlash", "down BtnJump", "play Hero Jump");
            Assert.True(Active("TutorialInGame/Step5"));
            Run("down BtnFlash", "play Hero Flash", "play Hero Idle", "down BtnSkill1", "tap");
            Assert.Equal(1, P.Tutorials[2]);
            Assert.False(Active("TutorialInGame"));
            Assert.Equal(1, Count("_2_finish_tutorial_PlayGame"));
        }

        [Fact]
        public void JoystickMovesAndTurnsTheHeroAndTheCameraFollows()
        {
            Battle();
            Run("drag Joystick 1 0", "wait 1");
            Assert.True(Hero.isFacingRight);
            // After a second of moving right, the hero is between x 2 and 3. The camera lags
            // behind it, past x 0.5.
            Assert.InRange(X("Hero"), 2f, 3f);
            Assert.InRange(X("MainCamera"), 0.5f, X("Hero"));
            Run("drag Joystick -1 0", "frames 2");
            Assert.False(Hero.isFacingRight);
            Run("up Joystick", "frames 1");
            float x = X("Hero");
            // Releasing the joystick stops the hero, so its x must not change over five frames.
            Run("frames 5");
            Assert.Equal(x, X("Hero"), 3);
        }

        [Fact]
        public void JumpAndDashOnTheirCooldown()
        {
            Battle();
            Run("key Jump down", "frames 3");
            Assert.True(Find("Hero").transform.position.y > 0.1f);
            Run("play Hero Jump", "key Jump up", "play Hero Idle", "wait 1");
            Run("key B down", "frames 2");
            Assert.Equal(1f, Get<Image>("SlotFlash/Fill").fillAmount, 1);
            // The dash fills the slot's cooldown and moves the hero left past x -0.3.
            Assert.True(X("Hero") < -0.3f);
            Run("play Hero Flash", "play Hero Idle", "key B up", "wait 0.75");
            // About 0.75 seconds later the slot is half empty, and a dash pressed now must not
            // move the hero.
            Assert.InRange(Get<Image>("SlotFlash/Fill").fillAmount, 0.4f, 0.6f);
            float x = X("Hero");
            Run("key B down", "frames 2");
            Assert.Equal(x, X("Hero"), 3);
        }

        [Fact]
        public void HoldingAttackStepsTheComboAndReleasingResetsIt()
        {
            Battle();
            Run("down BtnAttack");
            Assert.Equal(1, Body.GetInteger("AttackNumber"));
            // Holding attack for 0.32 seconds steps the combo to its second attack.
            Run("wait 0.32");
            Assert.Equal(2, Body.GetInteger("AttackNumber"));
            // After release the step is kept for at least 0.2 seconds and cleared by 0.3.
            Run("up BtnAttack", "wait 0.2");
            Assert.Equal(2, Body.GetInteger("AttackNumber"));
            Run("wait 0.1");
            Assert.Equal(0, Body.GetInteger("AttackNumber"));
            Run("key L down");
            Assert.Equal(1, Body.GetInteger("AttackNumber"));
            Run("key L up", "wait 0.3");
            Assert.Equal(0, Body.GetInteger("AttackNumber"));
        }

        [Fact]
        public void AttackEventsHitTheEnemiesInReachAndCritByChance()
        {
            Battle();
            Place("Enemy1", 1f);
            Run("set Enemy1 UnitEnemyObject.hitPoint 1000", "set Enemy2 UnitEnemyObject.hitPoint 1000", "send Hero OnHitAttack");
            float damage = Field(Hero, "damageWeapon1");
            // Only Enemy1, placed within reach, loses the weapon's damage. Enemy2 is untouched.
            Assert.Equal(1000 - damage, Get<UnitEnemyObject>("Enemy1").hitPoint, 2);
            Assert.Equal(1000, Get<UnitEnemyObject>("Enemy2").hitPoint);
            Run("set Hero UnitHeroObject.ispercentCrit1 100", "send Hero OnHitAttack");
            // With a certain crit, the second hit deals 1.4 × damage. For example, hits of 30 and
            // then 42 leave 928.
            Assert.Equal(1000 - damage * 2.4f, Get<UnitEnemyObject>("Enemy1").hitPoint, 2);
        }

        [Fact]
        public void ShootingSpendsABulletAndTheShotHitsTheFirstEnemy()
        {
            Battle();
            Run("drag Joystick 1 0", "frames 1", "up Joystick", "set Enemy1 UnitEnemyObject.hitPoint 1000", "set Enemy2 UnitEnemyObject.hitPoint 1000");
            Run("down BtnShoot");
            // Pressing shoot raises animator layer 1 and sets IsShoot. The Shotting1 event fires
            // the shot and spends one of the 22 bullets.
            Assert.Equal(1f, Body.GetLayerWeight(1));
            Assert.True(Body.GetBool("IsShoot"));
            Run("send Hero Shotting1", "up BtnShoot");
            Assert.Equal("21", Text("BulletText"));
            Run("wait 1.5");
            // The shot hits only the first enemy in front, for the second weapon's damage, and the
            // bullet is gone after 1.5 seconds.
            Assert.Equal(1000 - Field(Hero, "damageWeapon2"), Get<UnitEnemyObject>("Enemy1").hitPoint, 2);
            Assert.Equal(1000, Get<UnitEnemyObject>("Enemy2").hitPoint);
            Assert.Null(Find("ShotGun(Clone)"));
        }

        [Fact]
        public void SkillOneHitsAroundForFiveSeconds()
        {
            Battle();
            Run("set Enemy1 UnitEnemyObject.hitPoint 100000", "down BtnSkill1");
            Assert.True(Active("EffectSkill"));
            Assert.False(Get<UnitEnemyObject>("Enemy1").isCanDo);
            Assert.Equal(1f, Get<Image>("SlotSkill1/Fill").fillAmount, 1);
            Run("play Hero Skill1", "send Hero OnMakeDamageSkill1", "play Hero Idle", "wait 1");
            float hit = 100000 - Get<UnitEnemyObject>("Enemy1").hitPoint;
            // A second after the damage event, the loss must round to four hits of weapon damage ×
            // 1.22.
            Assert.Equal(4, hit / Field(Hero, "damageWeapon1") / 1.22f, 0);
            Run("wait 4.5");
            Assert.False(Hero.isSkill1_2);
            // After the skill ends, pressing it again during its cooldown must not show the
            // effect.
            Run("down BtnSkill1");
            Assert.False(Active("EffectSkill"));
        }

        [Fact]
        public void LockedSkillsDoNotStart()
        {
            Battle();
            // Without skill levels these skills are locked, so no effect appears and the slot fill
            // stays empty.
            Run("down BtnSkill2", "down BtnSkill3", "down BtnSkill4");
            Assert.False(Active("EffectSkill"));
            Assert.Equal(0f, Get<Image>("SlotSkill2/Fill").fillAmount);
        }

        [Fact]
        public void SkillsTwoToFourHitInFrontAroundAndEndInTheDemonForm()
        {
            Battle(p => { p.SkillLevel[4] = 1; p.SkillLevel[9] = 1; p.SkillLevel[16] = 1; });
            foreach (var e in new[] { "Enemy1", "Enemy2", "Enemy3" }) Run("set " + e + " UnitEnemyObject.hitPoint 100000");
            // The crate is moved far away and Enemy3 is placed behind the hero, who is then turned
            // right.
            Place("NativeAds", -20);
            Place("Enemy3", -2);
            Run("drag Joystick 1 0", "frames 1", "up Joystick", "down BtnSkill2", "send Hero TurnOnSkill2");
            Assert.True(Get<UnitEnemyObject>("Enemy1").hitPoint < 100000);
            // Skill 2 hits only in front, so Enemy3 stays untouched until skill 3 hits all around.
            Assert.Equal(100000, Get<UnitEnemyObject>("Enemy3").hitPoint);
            Run("down BtnSkill3", "send Hero MakeDamageSkill3");
            Assert.True(Get<UnitEnemyObject>("Enemy3").hitPoint < 100000);
            Run("down BtnSkill4", "send Hero MakeSkill4");
            Assert.True(Active("Demon"));
            Assert.False(Hero.isAlive);
            // The demon form replaces the hero for up to 10 seconds, then the hero returns.
            Run("wait 10");
            Assert.False(Active("Demon"));
            Assert.True(Hero.isAlive);
        }
    }
}
