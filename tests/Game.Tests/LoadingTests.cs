/*
 * Tests the Loading scene's tap into the menu, then the Menu scene's first screens, tutorials,
 * back navigation and difficulty toggles. Each test starts at Loading, through Scenes.Start or the
 * base Load helper. Player state is set before the tap. The checks read scene names, active
 * objects, and counts of event names found in the captured console output.
 */
using System.Linq;
using BRITEVEX.UISystem;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class LoadingTests : Play
    {
        [Fact]
        public void TapShowsATipLoadsTheMenuAndSendsBothEvents()
        {
            // The tap is expected to reach Menu within one frame and log its event once. Each
            // LoadLevel call logs the menu-loading event.
            Scenes.Start("Loading");
            Run("tap", "frames 1");
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            Assert.False(Active("LoadingPanel/Panel"));
            Assert.Equal(1, Count("1.0_TapToPlay_Sreen"));
            Run("send LoadingPanel LoadLevel Menu", "frames 2");
            Assert.Equal(1, Count("1.0_Loading_MainMenu_Screen"));
            UnityEngine.Random.InitState(1);
            // Select is lazy, so the 60 loads run only when Distinct enumerates the sequence
            // inside Assert.Equal, and only once. The fixed seed decides which tips come up. All
            // non-empty lines of Tips must appear, and both sides are sorted so order does not
            // matter.
            var seen = Enumerable.Range(0, 60).Select(i => { Run("send LoadingPanel LoadLevel Menu", "frames 2"); return Text("LoadingPanel/Panel/Tip"); });
            Assert.Equal(Resources.Load<TextAsset>("Tips").text.Split("\r\n").Where(t => t != "").OrderBy(t => t), seen.Distinct().OrderBy(t => t));
        }

        [Fact]
        public void TapIsRefusedWithoutANameAndOpensTheMapWhenFake()
        {
            Scenes.Start("Loading");
            // With Name set to 0 the tap is refused and the scene stays Loading. With a name and
            // isFake set, the menu opens straight on the map. Count matches substrings, so the 0
            // also covers the refused tap.
            Run("set Perloader Perloader.Name 0", "tap", "frames 2");
            Assert.Equal("Loading", SceneManager.GetActiveScene().name);
            Run("set Perloader Perloader.Name Player", "set Perloader Perloader.isFake true", "tap", "frames 2");
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            Assert.True(Active("MapScreen"));
            Assert.Equal(0, Count("TapToPlay"));
        }

        [Fact]
        public void TouchToContinueBlinksEveryHalfSecond()
        {
            // The image is on after one frame, off at 0.5 s and on again at 1 s.
            Scenes.Start("Loading");
            var image = Get<Image>("TouchContinue");
            Run("frames 1");
            Assert.True(image.enabled);
            Run("wait 0.5");
            Assert.False(image.enabled);
            Run("wait 0.5");
            Assert.True(image.enabled);
        }
    }

    public class MenuTests : Play
    {
        [Theory]
        [InlineData(ScreenFirst.Map, "MapScreen")]
        [InlineData(ScreenFirst.Tour, "TouramentScreen")]
        public void MenuOpensTheScreenThatScreenFirstNames(ScreenFirst screen, string name)
        {
            Load("Menu", p => p.screenFirst = screen);
            Assert.True(Active(name));
        }

        [Fact]
        public void FightTutorialOpensTheMapOrIsSkipped()
        {
            // With default progress the fight tutorial shows. Fight opens world 1's normal map and
            // logs the finish event. Skip still closes the tutorial afterward and marks
            // Tutorials[1].
            Load("Menu");
            Assert.True(Active("TutorialFightGame"));
            Assert.False(Active("TutorialClickUpgrade"));
            Run("click TutorialFightGame/BtnFight");
            Assert.True(Active("MapScreen/World1Normal"));
            Assert.Equal(1, Count("1.0_TT_finish"));
            Run("click TutorialFightGame/BtnSkip");
            Assert.False(Active("TutorialFightGame"));
            Assert.Equal(1, P.Tutorials[1]);
        }

        [Fact]
        public void UpgradeTutorialFollowsOnceTheFightTutorialIsDone()
        {
            // With the fight tutorial done and tutorialChooseWeapon set, the upgrade tutorial
            // comes next. Skipping it marks Tutorials[4] and clears tutorialChooseWeapon.
            Load("Menu", p => { p.Tutorials[1] = 1; p.tutorialChooseWeapon = 1; });
            Assert.False(Active("TutorialFightGame"));
            Run("click TutorialClickUpgrade/BtnUpgrade");
            Assert.True(Active("UpgradeScreen"));
            Run("click TutorialClickUpgrade/BtnSkip");
            Assert.False(Active("TutorialClickUpgrade"));
            Assert.Equal(1, P.Tutorials[4]);
            Assert.Equal(0, P.tutorialChooseWeapon);
        }

        [Fact]
        public void BackHidesTheScreenOnTopAndExitQuits()
        {
            // Each Back closes only the top screen, so the upgrade screen survives the setting
            // dialog's Back.
            Load("Menu");
            Run("click MenuBar/BtnUpgrade", "click UpgradeScreen/BtnSetting");
            Assert.True(Active("SettingDialog"));
            Run("click SettingDialog/Back");
            Assert.False(Active("SettingDialog"));
            Assert.True(Active("UpgradeScreen"));
            Run("click UpgradeScreen/Back");
            Assert.False(Active("UpgradeScreen"));
            Run("click MenuBar/BtnExit");
            Assert.True(Application.quitRequested);
        }

        [Fact]
        public void BackDoesNothingWhenTheGameAndTheButtonAreFake()
        {
            // Both the player's isFake and the button's isFake are set. Back then leaves the map
            // screen open.
            Load("Menu", p => p.isFake = true);
            Run("set MapScreen/Back UINavigator.isFake true", "click MenuBar/BtnMap", "click MapScreen/Back");
            Assert.True(Active("MapScreen"));
        }

        [Fact]
        public void TournamentSettingsOpenTheSettingsDialog()
        {
            Load("Menu");
            Run("click MenuBar/BtnTour", "click TouramentScreen/BtnSetting");
            Assert.True(Active("SettingDialog"));
        }

        [Fact]
        public void HardIsRefusedUntilNormalIsDone()
        {
            // With default progress Hard is refused: the notice shows, the toggles go back to
            // Normal and the difficulty stays Normal.
            Load("Menu");
            Run("click MenuBar/BtnMap", "toggle Hard");
            Assert.True(Active("NotificationDialog"));
            Assert.Equal("You must complete the  normal mode first", Text("NotificationDialog/Text"));
            Assert.True(Get<Toggle>("Normal").isOn);
            Assert.False(Get<Toggle>("Hard").isOn);
            Assert.Equal(BRITEVEX.Contans.CONSTANTS.Difficulty.Normal, BRITEVEX.Battle.LevelManager.ins.diff);
            Run("click NotificationDialog/Back");
            Assert.False(Active("NotificationDialog"));
        }

        [Theory]
        [InlineData(1)]
        [InlineData(4)]
        public void AnAllowedDifficultyIsStoredAndItsMapShown(int world)
        {
            // Setting the world indexes and a Hard maxDiff allows the toggle. Then only that
            // world's Hard map is active among objects named World.
            Load("Menu", p =>
            {
                BRITEVEX.Battle.LevelManager.ins.indexWorld = BRITEVEX.Battle.LevelManager.ins.indexWorldNow = world;
                BRITEVEX.Battle.LevelManager.ins.maxDiff = BRITEVEX.Contans.CONSTANTS.Difficulty.Hard;
            });
            Run("click MenuBar/BtnMap", "toggle Hard");
            Assert.Equal(BRITEVEX.Contans.CONSTANTS.Difficulty.Hard, BRITEVEX.Battle.LevelManager.ins.diff);
            Assert.True(Active("World" + world + "Hard"));
            Assert.Single(PlayerLoop.Objects, g => g.name.StartsWith("World") && g.activeInHierarchy);
        }
    }
}
