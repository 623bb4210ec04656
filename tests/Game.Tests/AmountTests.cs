/*
 * Each test builds a battle or menu through the Play base class, drives it with Run command
 * strings and checks one derived amount against an exact figure. A changed damage, defence, merge
 * or chest formula therefore fails here as a numeric mismatch.
 */
using System.Linq;
using BRITEVEX.Battle;
using Xunit;

namespace Game.Tests
{
    /// <summary>Amounts that must come out exact: a defended hit, a swing's damage to each enemy, the
    /// copies a merge leaves and a chest's level.</summary>
    public class AmountTests : Play
    {
        [Fact]
        public void ADefenceSkillOfTwentyTurnsAHitOfHundredIntoEighty()
        {
            // Skill slot 2 is set before the battle loads, and the 100-point hit must then cost
            // exactly 80 hit points.
            Battle(p => p.SkillLevel[2] = 10);
            float before = Hero.currenthitPoint;
            Run("send Hero TakeDamage 100 false");
            Assert.Equal(80f, before - Hero.currenthitPoint, 3);
        }

        [Fact]
        public void ACritAddsToItsOwnEnemyOnly()
        {
            Battle();
            Place("Enemy1", 1.0f);
            Place("Enemy2", 1.1f);
            // Both enemies get 10000 hit points so the swing cannot kill them. With a combo of 10
            // only Enemy1 takes the 1.4 factor, so a damage of 30 leaves 9958 and 9970.
            Run("set Enemy1 UnitEnemyObject.hitPoint 10000", "set Enemy2 UnitEnemyObject.hitPoint 10000", "set BattleManager BattleManager.comboEnemy 10", "send Hero OnHitAttack");
            float damage = Field(Hero, "damageWeapon1");
            Assert.Equal(damage * 1.4f, 10000 - Get<UnitEnemyObject>("Enemy1").hitPoint, 2);
            Assert.Equal(damage, 10000 - Get<UnitEnemyObject>("Enemy2").hitPoint, 2);
        }

        [Fact]
        public void AnEnemyCloseByIsHitOncePerSwing()
        {
            Battle();
            Place("Enemy1", 0.5f);
            Run("set Enemy1 UnitEnemyObject.hitPoint 10000", "send Hero OnHitAttack");
            // The loss must equal one weapon hit, not two, even though the enemy stands close.
            Assert.Equal(Field(Hero, "damageWeapon1"), 10000 - Get<UnitEnemyObject>("Enemy1").hitPoint, 2);
        }

        [Fact]
        public void MergingThreeOfFourCopiesLeavesOne()
        {
            Load("Menu", p => p.listWeaponHero1 = new[] { "WP0", "WP1.1Lv1", "WP1.1Lv1", "WP1.1Lv1", "WP1.1Lv1" }.ToList());
            Run("click MenuBar/BtnUpgrade", "toggle TabUpgradeWeapon", "frames 1");
            // Three clicks on the same slot pick three of the four copies before the gem button
            // merges them.
            for (int i = 0; i < 3; i++) Run("click FrameUpgradeWeapon/Scroller/Cell0/Slot2/Btn", "frames 1");
            Run("click FrameUpgradeWeapon/BtnGem");
            Assert.Equal(15, P.Gem);
            Assert.Single(P.listWeaponHero1, "WP1.1Lv1");
        }

        [Fact]
        public void TheThirdChestsCommonJadeRollIsLevelOne()
        {
            Battle();
            // The predicates limit the seed to an upgrade roll of at least 30 and an importance
            // roll from 1 to under 5.
            SeedFor(upgrade => upgrade >= 30, importance => importance >= 1 && importance < 5);
            Run("send Chest Show 3");
            Assert.Matches(@"^WP3\.[12]Lv1$", P.listWeaponHero1.Last());
        }
    }
}
