/*
 * Tests the upgrade screen: stat buys limited by gold and rank, the skill, weapon and preview
 * tabs, and the three-slot weapon merge. Upgrade() marks the fight tutorial done and opens the
 * screen. Merge() sets the owned weapons, opens the merge tab and clicks the first owned slot
 * three times. The listWeaponHero1 asserts show that a weapon placed into a merge slot leaves the
 * owned list. Clearing a slot or closing the merge appends the weapon back at the end, so repeated
 * clicks on one slot take successive weapons.
 */
using System;
using System.Linq;
using BRITEVEX.Contans;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class UpgradeTests : Play
    {
        void Upgrade(Action<Perloader> setup = null)
        {
            Load("Menu", p => { p.Tutorials[1] = 1; setup?.Invoke(p); });
            Run("click MenuBar/BtnUpgrade");
        }

        /// <summary>
        /// Each click takes whichever weapon is first in the owned list at that moment.
        /// </summary>
        void Merge(params string[] owned)
        {
            Upgrade(p => p.listWeaponHero1 = owned.ToList());
            Run("toggle TabUpgradeWeapon", "frames 1");
            for (int i = 0; i < 3; i++) Run("click FrameUpgradeWeapon/Scroller/Cell0/Slot1/Btn", "frames 1");
        }

        /// <summary>
        /// Skin name of the idle hero preview, used to check what the hero wears.
        /// </summary>
        static string Skin => Get<SkeletonAnimation>("HeroIdle").skeleton.Skin;

        [Fact]
        public void ShowFillsTheStatsAndABuyRaisesALevel()
        {
            Upgrade();
            Assert.Equal("Bronze I", Text("UpgradeScreen/Rank"));
            Assert.Equal("500", Text("HealthText"));
            Assert.Equal(new[] { "Lv1", "500", "+50" }, new[] { "Level", "Value", "Gain" }.Select(t => Text("RowHealth/" + t)));
            Assert.True(Active("TutorialUpgrade"));
            Run("click BtnBuyHealth");
            Assert.Equal(1000 - CONSTANTS.goldHero1[0], P.Gold);
            Assert.Equal(2, P.levelHealth);
            Assert.Equal("550", Text("RowHealth/Value"));
            Assert.False(Active("TutorialUpgrade"));
            Assert.Equal(1, P.Tutorials[4]);
        }

        [Fact]
        public void BuyButtonsFollowGoldAndHeroTwoPaysItsOwnPrices()
        {
            // With indexHero 1 the buy uses hero two's price: 149 gold is short, while 150 is
            // enough and leaves 0. Only levelHealthHero2 rises; the first hero stays at level 1.
            Upgrade(p => { p.indexHero = 1; p.Gold = 149; });
            Assert.False(Enabled("BtnBuyHealth"));
            Run("set Perloader Perloader.Gold 150");
            Assert.True(Enabled("BtnBuyHealth"));
            Run("click BtnBuyHealth");
            Assert.Equal(0, P.Gold);
            Assert.Equal(2, P.levelHealthHero2);
            Assert.Equal(1, P.levelHealth);
            Assert.False(Enabled("BtnBuyArmor"));
        }

        [Fact]
        public void RankCapsStatLevelsAndLevelFiftyIsFree()
        {
            // At the default rank, armor level 3 cannot be raised. At player level 16, armor goes
            // from 40 to 41. At level 20, a speed buy at 50 changes neither the level nor the
            // gold.
            Upgrade(p => { p.levelArmor = 3; p.levelSpeed = 50; });
            Run("click BtnBuyArmor");
            Assert.Equal("You must upgrade Rank Character !", Text("NotificationDialog/Text"));
            Assert.Equal(3, P.levelArmor);
            Run("set Perloader Perloader.level 16", "set Perloader Perloader.Gold 10000", "set Perloader Perloader.levelArmor 40", "click BtnBuyArmor");
            Assert.Equal(41, P.levelArmor);
            int gold = P.Gold;
            Run("set Perloader Perloader.level 20", "click BtnBuySpeed");
            Assert.Equal(50, P.levelSpeed);
            Assert.Equal(gold, P.Gold);
        }

        [Fact]
        public void EachTabShowsItsFrameOnly()
        {
            // Each toggle leaves only its own frame active. On the merge tab with nothing placed,
            // the gold button refuses the click, and Run returns that as text.
            Upgrade();
            string[] frames = { "FrameCharacter", "FrameSkill", "FrameWeapon", "FrameUpgradeWeapon", "FrameListWeapon" };
            Run("toggle TabSkill");
            Assert.Equal(new[] { "FrameSkill" }, frames.Where(Active));
            Run("toggle TabListWeapon");
            Assert.Equal(new[] { "FrameListWeapon" }, frames.Where(Active));
            Run("toggle TabUpgradeWeapon");
            Assert.Equal("BtnGold cannot be clicked\n", Run("click BtnGold"));
        }

        [Fact]
        public void SkillsTabShowsTheHerosLevelsAndClosesItsDetail()
        {
            // SkillLevel[0] shows on the first skill button, and BtnSkill18 is expected hidden.
            Upgrade(p => p.SkillLevel[0] = 3);
            Run("toggle TabSkill");
            Assert.Equal("Lv3", Text("SkillUpgrade/BtnSkill1"));
            Assert.False(Active("SkillUpgrade/BtnSkill18"));
            Run("click SkillUpgrade/BtnSkill1");
            Assert.True(Active("SkillUpgrade/Detail"));
            Run("click FrameSkill/BtnCloseCheck");
            Assert.False(Active("SkillUpgrade/Detail"));
        }

        [Fact]
        public void EquipShowsTheWeaponSavesItAndDressesTheHero()
        {
            // With three weapons, the third sits at Cell1/Slot1 and Cell1/Slot2 is hidden.
            // WP1.2Lv2 needs rank NameLevel[1], so choosing it shows a notice and WP0 stays
            // equipped. WP1.1Lv1 is then equipped, named, shown as +1 and put on the preview skin.
            Upgrade(p => p.listWeaponHero1 = new[] { "WP0", "WP1.1Lv1", "WP1.2Lv2" }.ToList());
            Run("toggle TabWeapon", "frames 1");
            Assert.False(Active("FrameWeapon/Scroller/Cell1/Slot2"));
            Run("click FrameWeapon/Scroller/Cell1/Slot1/Btn");
            Assert.Equal("Need to be rank" + CONSTANTS.NameLevel[1], Text("NotificationDialog/Text"));
            Assert.Equal("WP0", P.hero1WeaponChoose);
            Run("click FrameWeapon/Scroller/Cell0/Slot2/Btn");
            Assert.Equal("thunder rapier", Text("FrameWeapon/Name"));
            Assert.Equal("+1", Text("FrameWeapon/Level"));
            Assert.Equal("WP1.1Lv1", P.hero1WeaponChoose);
            Assert.Equal("War_KiemDien", Skin);
        }

        [Fact]
        public void AChoiceNoLongerOwnedFallsBackToTheStartingSword()
        {
            // A saved choice that is not in the owned list resets to WP0 when the weapon tab
            // opens.
            Upgrade(p => p.hero1WeaponChoose = "WP4Lv1");
            Run("toggle TabWeapon");
            Assert.Equal("WP0", P.hero1WeaponChoose);
            Assert.Equal("sword", Text("FrameWeapon/Name"));
        }

        [Fact]
        public void WeaponTutorialEquipsTheSecondOwnedWeapon()
        {
            // With tutorialChooseWeapon set, the weapon frame and its tutorial open. The
            // tutorial's level text fills after one frame. Choosing equips WP1.1Lv1 and clears the
            // flag.
            Upgrade(p => { p.Tutorials[4] = 1; p.tutorialChooseWeapon = 1; });
            Assert.True(Active("FrameWeapon"));
            Assert.True(Active("Tutorial2"));
            Run("frames 1");
            Assert.Equal("+1", Text("Tutorial2/Level"));
            Run("click BtnChooseTutorial");
            Assert.Equal("WP1.1Lv1", P.hero1WeaponChoose);
            Assert.False(Active("TutorialUpgrade"));
            Assert.Equal(0, P.tutorialChooseWeapon);
        }

        [Fact]
        public void MergePricesThreeAlikeAndCollectsTheReward()
        {
            // Three matching Lv1 weapons give 100% for 5000 gold or 5 gems; with 1000 gold only
            // the gem button works. After success, WP0 is picked into the cleared slot 0. Clearing
            // slot 3 moves the Lv2 result into the list, and closing returns WP0 after it.
            Merge("WP1.1Lv1", "WP1.1Lv1", "WP1.1Lv1", "WP0");
            Assert.Equal("100%", Text("FrameUpgradeWeapon/Percent"));
            Assert.Equal("5000", Text("BtnGold/Price"));
            Assert.Equal("5", Text("BtnGem/Price"));
            Assert.False(Enabled("BtnGold"));
            Run("click BtnGem");
            Assert.Equal("Congratulations", Text("FrameUpgradeWeapon/Percent"));
            Assert.True(Get<Image>("FrameUpgradeWeapon/Cell3").enabled);
            Run("click BtnClear0", "click FrameUpgradeWeapon/Scroller/Cell0/Slot1/Btn", "click BtnClear3");
            Assert.Equal(new[] { "WP1.1Lv2" }, P.listWeaponHero1);
            Run("click BtnClose");
            Assert.Equal(new[] { "WP1.1Lv2", "WP0" }, P.listWeaponHero1);
        }

        [Fact]
        public void MergeRefusesMismatchesAndLevelTenAndAsksGemsFromLevelFive()
        {
            // WP2Lv1 between two WP1.1Lv1 breaks the set, so the notice shows and gems stay off.
            // The next pick is WP1.1Lv10, which is refused at the level cap. WP0 with two Lv1 also
            // mismatches. Three Lv5 hide the gold price and ask 25 gems, more than the 20 owned.
            Merge("WP1.1Lv1", "WP2Lv1", "WP1.1Lv1", "WP1.1Lv10");
            Assert.Equal("to upgrade, you need 3 of the same weapon with the same level", Text("NotificationDialog/Text"));
            Assert.False(Enabled("BtnGem"));
            Run("click FrameUpgradeWeapon/Scroller/Cell0/Slot1/Btn");
            Assert.Equal("you just can upgrade to level 10", Text("NotificationDialog/Text"));
            Merge("WP0", "WP1.1Lv1", "WP1.1Lv1");
            Assert.Equal("to upgrade, you need 3 of the same weapon with the same level", Text("NotificationDialog/Text"));
            Merge("WP2Lv5", "WP2Lv5", "WP2Lv5");
            Assert.False(Active("BtnGold"));
            Assert.Equal("25", Text("BtnGemAlone/Price"));
            Assert.False(Enabled("BtnGemAlone"));
        }

        [Fact]
        public void MergeIsPricedAndPaidOnlyForAFullMatchingSet()
        {
            // After four picks the set reads 30% for 25 gems. Clearing slot 0 and picking the next
            // weapon is expected to break the match. Clearing and picking again restores the set.
            // Closing empties the slots without charging.
            Upgrade(p => { p.Gem = 200; p.listWeaponHero1 = new[] { "WP2Lv5", "WP2Lv5", "WP2Lv5", "WP2Lv1" }.ToList(); });
            Run("toggle TabUpgradeWeapon", "frames 1");
            for (int i = 0; i < 4; i++) Run("click FrameUpgradeWeapon/Scroller/Cell0/Slot1/Btn", "frames 1");
            Assert.Equal("30%", Text("FrameUpgradeWeapon/Percent"));
            Assert.Equal("25", Text("BtnGemAlone/Price"));
            Assert.True(Enabled("BtnGemAlone"));
            Run("click BtnClear0");
            Assert.False(Enabled("BtnGemAlone"));
            Run("click FrameUpgradeWeapon/Scroller/Cell0/Slot1/Btn");
            Assert.False(Enabled("BtnGemAlone"));
            Run("click BtnClear0", "click FrameUpgradeWeapon/Scroller/Cell0/Slot1/Btn");
            Assert.True(Enabled("BtnGemAlone"));
            Run("click BtnClose");
            Assert.False(Enabled("BtnGemAlone"));
            Assert.Equal(200, P.Gem);
        }

        [Fact]
        public void AFailedMergeLosesTheThreeAndClearOrCloseReturnSlots()
        {
            // Clear1 appends one Lv9 after WP0, and closing returns the other two. The picks then
            // use Cell0/Slot2 to skip WP0. SeedFor picks a seed whose first roll is 5 or more,
            // which the test expects to fail this merge. The failure consumes all three, leaving
            // only WP0.
            Merge("WP2Lv9", "WP2Lv9", "WP2Lv9", "WP0");
            Run("click BtnClear1");
            Assert.Equal(new[] { "WP0", "WP2Lv9" }, P.listWeaponHero1);
            Run("click BtnClose");
            Assert.Equal(3, P.listWeaponHero1.Count(n => n == "WP2Lv9"));
            Run("set Perloader Perloader.Gem 100");
            for (int i = 0; i < 3; i++) Run("click FrameUpgradeWeapon/Scroller/Cell0/Slot2/Btn", "frames 1");
            SeedFor(roll => roll >= 5);
            Run("click BtnGemAlone");
            Assert.Equal("failure", Text("FrameUpgradeWeapon/Percent"));
            Run("click BtnClose");
            Assert.Equal(new[] { "WP0" }, P.listWeaponHero1);
        }

        [Fact]
        public void PreviewShowsEachWeaponAndResetsWhenHidden()
        {
            // BtnWeapon3 shows its name in green and puts its skin on the preview. BtnWeapon1
            // moves the choose and info markers to weapon 1. Leaving the tab hides the markers and
            // resets the skin to War_default.
            Upgrade();
            Run("toggle TabListWeapon", "click BtnWeapon3");
            Assert.Equal("cyclone egde", Text("Info3/Name"));
            Assert.Equal(Color.green, Get<TextMeshProUGUI>("Info3/Name").color);
            Assert.Equal("War_PhongKiem", Skin);
            Run("click BtnWeapon1");
            Assert.Equal(new[] { "Choose1", "Info1" }, new[] { "Choose1", "Choose3", "Info1", "Info3" }.Where(Active));
            Run("toggle TabCharacter");
            Assert.False(Find("Choose1").activeSelf);
            Assert.False(Find("Info1").activeSelf);
            Assert.Equal("War_default", Skin);
        }
    }
}
