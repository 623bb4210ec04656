/*
 * Drives the hero through a battle using host commands, then checks its health, status flags,
 * marker objects, bars and floating texts. Each test calls Battle() from the base class. Battle()
 * loads the battle, makes the hero appear and zeroes its miss and crit values, so hits land in
 * full and the expected numbers stay fixed. Time passes only through "frames" and "wait", so each
 * assertion reads the state at exactly that point.
 */
using System.Linq;
using BRITEVEX.Battle;
using BRITEVEX.Contans;
using TMPro;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class HeroStateTests : Play
    {
        /// <summary>
        /// Reads the text of every live floating popup. Popups show up only after a frame has run,
        /// hence the "frames 1" before reading them.
        /// </summary>
        static string[] FloatTexts => PlayerLoop.Objects.Where(g => g.name == "FloatText(Clone)").Select(g => g.GetComponent<TextMeshProUGUI>().text).ToArray();

        [Fact]
        public void DamageShowsItsNumberMovesTheBarAndStartsRageOnce()
        {
            Battle();
            float max = Hero.maxhitPoint;
            Run("send Hero TakeDamage 100 false", "frames 1");
            Assert.Contains("-100", FloatTexts);
            // The bar shows the ceiling of the remaining percent, with 98% of the hit taken. With
            // a max of 500: (500 - 98) / 500 * 100 = 80.4, shown as "81%".
            Assert.Equal(Mathf.Ceil((max - 100 * 0.98f) / max * 100) + "%", Text("HealthBar/Text"));
            Assert.False(Hero.isRage);
            Run("send Hero TakeDamage " + (int)(max * 0.7f) + " false");
            Assert.True(Hero.isRage);
            Assert.True(Find("Hero/Rage").activeSelf);
            // Rage is expected to end by 15.1 s. A later hit does not start it again.
            Run("wait 15.1");
            Assert.False(Hero.isRage);
            Run("send Hero TakeDamage 1 false");
            Assert.False(Hero.isRage);
        }

        [Fact]
        public void AHitCanMiss()
        {
            Battle();
            float before = Hero.currenthitPoint;
            // Battle() set the miss value to 0. Raising it to 101 turns the hit into a miss, so
            // health is unchanged and "Miss" pops up.
            Run("set Hero UnitHeroObject.defMissNumber 101", "send Hero TakeDamage 100 false", "frames 1");
            Assert.Equal(before, Hero.currenthitPoint);
            Assert.Contains("Miss", FloatTexts);
        }

        [Fact]
        public void PoisonTicksEachSecondForFiveSeconds()
        {
            Battle();
            float before = Hero.currenthitPoint;
            // Each tick is expected to take 10, cut to 98% like a hit. That gives two ticks by 2.1
            // s and four by 6.1 s, when the poison marker is already off.
            Run("send Hero OnPostion 50", "wait 2.1");
            Assert.Equal(2 * 10 * 0.98f, before - Hero.currenthitPoint, 2);
            Run("wait 4");
            Assert.Equal(4 * 10 * 0.98f, before - Hero.currenthitPoint, 2);
            Assert.False(Find("Hero/Poison").activeSelf);
        }

        [Fact]
        public void FreezeHoldsTheHeroUntilItThawsAndAKnockbackLocksControlBriefly()
        {
            Battle();
            // The joystick is held right while freeze arrives, so an x that does not change over
            // 0.4 s shows the hold. Freeze is still on at 1.5 s and off by 2.1 s.
            Run("drag Joystick 1 0", "wait 0.1", "send Hero OnFreeze", "wait 1.5");
            Assert.True(Hero.isFreeze);
            Assert.True(Find("Hero/Freeze").activeSelf);
            Assert.Equal("bang", Get<SpriteRenderer>("Hero/Freeze").sprite.name);
            float x = Find("Hero").transform.position.x;
            Run("wait 0.4");
            Assert.Equal(x, Find("Hero").transform.position.x, 3);
            Run("wait 0.2");
            Assert.False(Hero.isFreeze);
            // The joystick is released first. The knockback flag is set at 0.3 s and cleared by
            // 0.6 s.
            Run("up Joystick", "frames 2", "send Hero OnForce -3", "wait 0.3");
            Assert.True(Hero.isForce);
            Run("wait 0.3");
            Assert.False(Hero.isForce);
        }

        [Fact]
        public void DeathEndsTheFirstMapWithoutRevival()
        {
            Battle();
            Run("send Hero TakeDamage 100000 false");
            Assert.False(Hero.isAlive);
            Assert.True(Find("Hero/Body").GetComponent<Animator>().GetBool("IsDead"));
            Run("send Hero OnDeath");
            Assert.False(Active("RevivePanel"));
            Assert.True(Active("PanelEnd"));
        }

        [Fact]
        public void RevivalForGoldOrAVideoAtMostTwice()
        {
            // Map index 2 enables the revive panel. From the default 1000 gold, the gold revive
            // takes 100 and sets 30% of max at once, but the hero is alive only after about a
            // second. A video revive gives 50%, and a third death shows no panel.
            Battle(p => LevelManager.ins.indexMapBattle = 2);
            Run("send Hero TakeDamage 100000 false", "send Hero OnDeath");
            Assert.True(Active("RevivePanel"));
            Run("click BtnReviveGold");
            Assert.Equal(900, P.Gold);
            Assert.Equal(Hero.maxhitPoint * 0.3f, Hero.currenthitPoint, 2);
            Assert.False(Hero.isAlive);
            Run("wait 1.1");
            Assert.True(Hero.isAlive);
            Run("send Hero TakeDamage 100000 false", "send Hero OnDeath", "click BtnReviveVideo", "wait 1.1");
            Assert.Equal(Hero.maxhitPoint * 0.5f, Hero.currenthitPoint, 2);
            Run("send Hero TakeDamage 100000 false", "send Hero OnDeath");
            Assert.False(Active("RevivePanel"));
            Assert.True(Active("PanelEnd"));
        }

        [Fact]
        public void GivingUpOrTheArenaEndTheBattle()
        {
            // The second Battle() call restarts from Loading with fresh state. In the arena, even
            // map 2 offers no revive.
            Battle(p => LevelManager.ins.indexMapBattle = 2);
            Run("send Hero TakeDamage 100000 false", "send Hero OnDeath", "click BtnGiveUp");
            Assert.True(Active("PanelEnd"));
            Battle(p => { LevelManager.ins.indexMapBattle = 2; LevelManager.ins.typeManager = CONSTANTS.TypeManager.Arena; });
            Run("send Hero TakeDamage 100000 false", "send Hero OnDeath");
            Assert.False(Active("RevivePanel"));
            Assert.True(Active("PanelEnd"));
        }

        [Fact]
        public void KillsGiveExpThatRaisesTheRank()
        {
            // Exp starts at 60 and the kill gives 50. The test expects level 2 on hero and player,
            // Exp back at 0 and the bar at "0%". Enemy1 is placed at x 1 with 1 hit point so that
            // one attack kills it.
            Battle(p => p.Exp = 60);
            Place("Enemy1", 1);
            Run("set Enemy1 UnitEnemyObject.hitPoint 1", "set Enemy1 UnitEnemyObject.exp 50", "send Hero OnHitAttack", "frames 1");
            Assert.Equal(2, Hero.level);
            Assert.Equal(2, P.level);
            Assert.Equal(0, P.Exp);
            Assert.Equal(CONSTANTS.ExpLevel[1], Hero.maxExp);
            Assert.Equal("0%", Text("ExpBar/Text"));
            Assert.Contains("Rank Up", FloatTexts);
            // Reloading Battle drops the earlier popup, so Single proves the second rank-up adds
            // exactly one "Rank Up".
            Run("load Battle", "frames 3", "send Hero OnAppear");
            Place("Enemy1", 1);
            Run("set Enemy1 UnitEnemyObject.hitPoint 1", "set Enemy1 UnitEnemyObject.exp " + CONSTANTS.ExpLevel[1], "send Hero OnHitAttack", "frames 1");
            Assert.Equal(3, P.level);
            Assert.Single(FloatTexts, "Rank Up");
        }

        [Fact]
        public void HealingStopsAtMaxAndAWinStopsTheHero()
        {
            Battle();
            // After 98% of 300 is taken, AddHealth 10 is expected to restore 12% of max. AddHealth
            // 100 stops at max.
            Run("send Hero TakeDamage 300 false", "send Hero AddHealth 10");
            float max = Hero.maxhitPoint;
            Assert.Equal(max - 300 * 0.98f + max * 0.12f, Hero.currenthitPoint, 2);
            Run("send Hero AddHealth 100");
            Assert.Equal(max, Hero.currenthitPoint);
            Run("send Hero Win");
            Assert.False(Hero.isAlive);
            Run("send Hero OnJump", "frames 2");
            Assert.Equal(0f, Find("Hero").transform.position.y, 3);
        }
    }
}
