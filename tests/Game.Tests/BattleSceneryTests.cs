/*
 * Battle-scene tests for what surrounds the fight: camera follow, shake and fill, background
 * parallax, effects and drops, HUD bars and counters, the rage bar, the boss banner, chests, the
 * win panel and tutorials. Each test loads a battle through the Play base class, steers it with
 * Run commands, waits and frames, and reads positions, texts, fills and player data P back. The
 * waits are tuned to the asserted timings, so a changed duration in the game needs the matching
 * wait changed here.
 */
using System.Linq;
using BRITEVEX.Battle;
using BRITEVEX.Contans;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class BattleSceneryTests : Play
    {
        static Transform Camera => Find("MainCamera").transform;

        [Fact]
        public void CameraFollowsTheHeroWithinItsBoundsOnlyWhilePlaying()
        {
            Battle();
            // A smoothing of 50 lets the camera reach its target within one frame, so the next
            // frame shows the clamped target.
            Get<CameraManager>("MainCamera").smoothing = 50;
            Run("wait 0.3");
            Find("Hero").transform.position = new Vector3(-5, 3, 0);
            Run("frames 1");
            // The hero at (-5, 3) is outside the camera's bounds, so the expected position is
            // clamped to x 0 and y 0.51, with z kept at -10.
            Assert.Equal(new Vector3(0, 0.51f, -10), Camera.position);
            // With play stopped, the camera must stay at x 0 for a whole second. Once play
            // resumes, three seconds bring it to between 5.5 and 6.
            Run("set BattleManager BattleManager.isPlay false");
            Find("Hero").transform.position = new Vector3(6, 0, 0);
            Run("wait 1");
            Assert.Equal(0f, Camera.position.x, 3);
            Run("set BattleManager BattleManager.isPlay true", "wait 3");
            Assert.InRange(Camera.position.x, 5.5f, 6f);
        }

        [Fact]
        public void AWideScreenNarrowsTheViewAndTheCameraShakesFillsAndSwitchesItsEffect()
        {
            Battle();
            Run("wait 0.3");
            // A camera with aspect 2.5 gets its own CameraManager, and it is expected to narrow to
            // an orthographic size of 3.
            PlayerLoop.Build(() => { var wide = new GameObject("Wide"); wide.AddComponent<UnityEngine.Camera>().aspect = 2.5f; wide.AddComponent<CameraManager>(); });
            Assert.Equal(3f, Find("Wide").GetComponent<UnityEngine.Camera>().orthographicSize);
            // Play is stopped so that following the hero does not move the camera while the shake
            // is measured.
            Run("set BattleManager BattleManager.isPlay false");
            var main = Get<UnityEngine.Camera>("MainCamera");
            var still = Camera.position;
            PlayerLoop.Run(() => main.Shake(CameraShake.Types.LOW));
            // A low shake must move the camera at once and return it to exactly where it was
            // within 0.3 seconds.
            Assert.NotEqual(still, Camera.position);
            Run("wait 0.3");
            Assert.Equal(still, Camera.position);
            // Shaking the wide camera is only required to run without throwing.
            PlayerLoop.Run(() => Find("Wide").GetComponent<UnityEngine.Camera>().Shake(CameraShake.Types.LOW));
            var sky = new GameObject("Sky");
            main.CameraFillOjbect(sky);
            // The sky is scaled to the main camera's view: 10 high and 10 × 16/9 ≈ 17.78 wide,
            // with depth 1.
            Assert.Equal(new Vector3(10 * 16 / 9f, 10, 1), sky.transform.localScale);
            Run("send MainCamera OffXFrame");
            Assert.False(Get<XFrameEffect.XFrameManager>("MainCamera").enabled);
            Run("send MainCamera OnXFrame");
            Assert.True(Get<XFrameEffect.XFrameManager>("MainCamera").enabled);
        }

        [Fact]
        public void EffectsRemoveThemselvesWhenTheirAnimationEnds()
        {
            Battle();
            Assert.Null(Find("AppearEffect"));
            Run("send Hero TestJumpShoot");
            Assert.NotNull(Find("EffectGun(Clone)"));
            // The gun effect's animation ends within two frames, and then the effect must be gone.
            Run("frames 2");
            Assert.Null(Find("EffectGun(Clone)"));
        }

        [Fact]
        public void BackgroundMovesAFifthOfTheCameraAndTheBombSpinsUntilItLands()
        {
            Battle();
            Run("wait 0.3", "set BattleManager BattleManager.isPlay false");
            // With play stopped, moving the camera to x 10 must move the background to x 2, a
            // fifth of it.
            Camera.position = new Vector3(10, 0, -10);
            Run("frames 1");
            Assert.Equal(2f, Find("Background").transform.position.x, 3);
            var bomb = Find("Bomb").transform;
            Assert.True(bomb.position.y > 0.5f);
            Assert.True(bomb.localEulerAngles.z > 0);
            Run("wait 2");
            // After two seconds the bomb has landed. Its angle is recorded to show that it stays
            // still over five more frames while it rests at y 0.5.
            float angle = bomb.localEulerAngles.z;
            Run("frames 5");
            Assert.Equal(0.5f, bomb.position.y, 2);
            Assert.Equal(angle, bomb.localEulerAngles.z);
        }

        [Fact]
        public void KilledEnemiesDropCoinsThatArePickedUpCloseByOrPulledIn()
        {
            Battle();
            // Each enemy has one hit point, so a 5-point hit kills it and drops loot.
            Run("set Enemy1 UnitEnemyObject.hitPoint 1", "set Enemy2 UnitEnemyObject.hitPoint 1");
            Run("send Enemy1 TakeDamage 5 false false false");
            Assert.True(Find("Coin(Clone)").GetComponent<Rigidbody2D>().velocity.y >= 4);
            Run("wait 1");
            Assert.Equal("0", Text("GoldText"));
            // A second after the kill no gold is counted. Moving the hero next to the coin picks
            // it up within one frame for 10 gold.
            Place("Hero", 3);
            Run("frames 1");
            Assert.Equal("10", Text("GoldText"));
            Assert.Null(Find("Coin(Clone)"));
            Place("Hero", -3);
            // With the hero far off, the second kill's coin and health drops are still present at
            // 4.9 seconds. They are gone by 5.1 seconds without adding gold.
            Run("send Enemy2 TakeDamage 5 false false false", "wait 4.9");
            Assert.NotNull(Find("Coin(Clone)"));
            Assert.NotNull(Find("Health(Clone)"));
            Run("wait 0.2");
            Assert.Null(Find("Coin(Clone)"));
            Assert.Null(Find("Health(Clone)"));
            Assert.Equal("10", Text("GoldText"));
        }

        [Fact]
        public void BoosterThreePullsCoinsAndHealthPickupsHeal()
        {
            Battle(p => LevelManager.ins.boosterCanUse[3] = true);
            Run("send Hero TakeDamage 300 false", "set Enemy2 UnitEnemyObject.hitPoint 1");
            float hurt = Hero.currenthitPoint;
            // Enemy2 is moved to x 4 so its coin lands away from the hero. With booster 3 the 10
            // gold must still arrive within two seconds.
            Find("Enemy2").transform.position = new Vector3(4, 0, 0);
            Run("send Enemy2 TakeDamage 5 false false false", "wait 2");
            Assert.Equal("10", Text("GoldText"));
            // Hit points are set back to the recorded figure so the heal is measured from a known
            // value.
            Run("set Hero UnitHeroObject.currenthitPoint " + hurt);
            Find("Health(Clone)").transform.position = new Vector3(0, 0.5f, 0);
            Run("frames 1");
            // The health pickup moved onto the hero heals 22% of maximum, for example 132 for a
            // maximum of 600.
            Assert.Equal(hurt + Hero.maxhitPoint * 0.22f, Hero.currenthitPoint, 2);
        }

        [Fact]
        public void ASwingThatMeetsOnlyTheCrateOpensItAndItsPickupHeals()
        {
            Battle();
            Run("send Hero TakeDamage 500 false");
            float hurt = Hero.currenthitPoint;
            // The swing meets only the crate, named NativeAds, which must be gone after one frame.
            // Two seconds later its pickup has healed 32% of maximum.
            Run("send Hero OnHitAttack", "frames 1");
            Assert.Null(Find("NativeAds"));
            Run("wait 2");
            Assert.Equal(hurt + Hero.maxhitPoint * 0.32f, Hero.currenthitPoint, 2);
        }

        [Fact]
        public void HudBarsAndCounters()
        {
            Battle();
            // A hit at combo 46 counts up to 47, shown as the digits 4 and 7. At combo 4 the count
            // becomes 5 and the tens image is hidden.
            Run("set BattleManager BattleManager.comboEnemy 46", "send BattleManager OnEnemyHit");
            Assert.Equal(new[] { "digit4", "digit7" }, new[] { "Tens", "Ones" }.Select(i => Get<Image>("PanelCombo/" + i).sprite.name));
            Run("set BattleManager BattleManager.comboEnemy 4", "send BattleManager OnEnemyHit");
            Assert.False(Get<Image>("PanelCombo/Tens").enabled);
            // After 2.1 seconds without hits, the combo panel closes and the count returns to 0.
            Run("wait 2.1");
            Assert.False(Active("PanelCombo"));
            Assert.Equal(0, BattleManager.ins.comboEnemy);
            // 999 of 1000 shows as 99%, not rounded up. The boss bar at 250 of 1000 shows 25% and
            // a slider value of 0.25.
            Run("send ExpBar SetExpFirstTime 1000 999", "send BarHealthBoss SetHitPointFristTime 1000", "send BarHealthBoss OnHitPoint 250", "frames 1");
            Assert.Equal("99%", Text("ExpBar/Text"));
            Assert.Equal("25%", Text("BarHealthBoss/Text"));
            Assert.Equal(0.25f, Get<Slider>("BarHealthBoss/Slider").value);
            // 1 of 1000 still shows 1%, and the needle turns to -0.18 degrees.
            Run("send HealthBar SetHitPointFristTime 1000", "send HealthBar OnHitPoint 1", "frames 1");
            Assert.Equal("1%", Text("HealthBar/Text"));
            Assert.Equal(new Vector3(0, 0, -0.18f), Find("HealthBar/Point").transform.localEulerAngles);
        }

        [Fact]
        public void RageBarFillsDrainsAndRefillsOnceWithABoost()
        {
            Battle();
            var bar = Get<Image>("RageBar/Bar");
            Run("send RageBar SetHitPointFristTime 100", "send RageBar OnHitPoint 50", "frames 1");
            Assert.Equal(0.5f, bar.fillAmount);
            // After the boost the bar is about 0.6 at 6 seconds and nearly full at about 15
            // seconds. After 15.2 seconds more it must hold still, so the refill happens only
            // once.
            Run("send RageBar OnHitPointUseBoost 100", "frames 1", "wait 6");
            Assert.InRange(bar.fillAmount, 0.58f, 0.62f);
            Run("wait 9.1");
            Assert.InRange(bar.fillAmount, 0.98f, 1f);
            Run("wait 15.2");
            float done = bar.fillAmount;
            Run("wait 1");
            Assert.Equal(done, bar.fillAmount);
        }

        [Fact]
        public void BossBannerFadesAndASpellSlotEmptiesOverItsCooldown()
        {
            Battle();
            var banner = Get<CanvasGroup>("WhenBoss");
            // Half a second after opening, the banner is partly faded in. By about 6.1 seconds it
            // is fully transparent and stays so, and a second Open fades it in again.
            Run("send WhenBoss Open", "wait 0.5");
            Assert.InRange(banner.alpha, 0.2f, 0.6f);
            Run("wait 5.6", "frames 1");
            Assert.Equal(0f, banner.alpha);
            Run("wait 1");
            Assert.Equal(0f, banner.alpha);
            Run("send WhenBoss Open", "wait 0.5");
            Assert.InRange(banner.alpha, 0.2f, 0.6f);
            // Skill 1's slot is about half empty after 5 seconds and empty after 10.1, a cooldown
            // of about 10 seconds.
            Run("down BtnSkill1", "wait 5");
            Assert.InRange(Get<Image>("SlotSkill1/Fill").fillAmount, 0.48f, 0.52f);
            Run("wait 5.1");
            Assert.Equal(0f, Get<Image>("SlotSkill1/Fill").fillAmount);
        }

        [Theory]
        [InlineData(1, @"^WP1\.[12]Lv[123]$")]
        [InlineData(2, @"^WP(1\.[12]Lv[1-4]|2Lv[123]|3\.[12]Lv1)$")]
        public void ChestPicksItsLayerAndTableAndOpens(int chest, string weapons)
        {
            Battle();
            // Chest n must show animator layer n at full weight and add a weapon matching that
            // chest's pattern to the list.
            Run("send Chest Show " + chest);
            Assert.Equal(1f, Get<Animator>("Chest").GetLayerWeight(chest));
            Assert.Matches(weapons, P.listWeaponHero1.Last());
            // The chest animator's Open flag must be set between 1.4 and 1.6 seconds after Show.
            Run("wait 1.4");
            Assert.False(Get<Animator>("Chest").GetBool("Open"));
            Run("wait 0.2");
            Assert.True(Get<Animator>("Chest").GetBool("Open"));
            Run("send Chest Open");
            Assert.True(Active("Chest/Weapon"));
            var name = Resources.Load<BRITEVEX.DB.Weapon>("Weapon/" + P.listWeaponHero1.Last()).nameWeapon;
            // Each of the four weapon names selects its own skin, and any other name selects the
            // fifth.
            Assert.Equal(name == "thunder rapier" ? "KiemDien" : name == "blaze blade" ? "HoaLanKiem" : name == "cyclone egde" ? "PhongKiem" : name == "jade steel" ? "BichKiem" : "TinhNhatKiem",
                Get<SkeletonAnimation>("Chest/Weapon").skeleton.Skin);
        }

        [Fact]
        public void TheLastKillWinsAndThePanelPaysOutAndLeadsBack()
        {
            Battle(p => LevelManager.ins.diff = CONSTANTS.Difficulty.Hard);
            // Enemy1 and Enemy2 stand in reach with 1 hit point, so one swing kills both. Enemy3
            // dies to a direct 100-point hit.
            foreach (var e in new[] { "Enemy1", "Enemy2" }) { Place(e, 1); Run("set " + e + " UnitEnemyObject.hitPoint 1"); }
            Run("send Hero OnHitAttack", "send Enemy3 TakeDamage 100 false false false", "frames 2");
            Assert.True(BattleManager.ins.isWin);
            // Once the battle is won the hero is no longer counted alive, and the end panel opens
            // only 1.5 seconds later.
            Assert.False(Hero.isAlive);
            Assert.False(Active("PanelEnd"));
            Run("wait 1.5");
            Assert.True(Active("PanelEnd"));
            Assert.False(BattleManager.ins.isPlay);
            // Three kills in about one second on hard difficulty give a score of 300, 30 gold and
            // 90 experience.
            Assert.Equal(new[] { "3", "00:01", "300", "30", "90" }, new[] { "Killed", "Time", "Score", "Gold", "Exp" }.Select(t => Text("PanelEnd/" + t)));
            Assert.Equal(1f, Get<Animator>("Chest").GetLayerWeight(2));
            Assert.Equal(3, P.listWeaponHero1.Count);
            Assert.True(Active("TutorialPanelWin"));
            // The 30 gold shows both in Gold, at 1030, and in GoldAll, at 30.
            Assert.Equal(1030, P.Gold);
            Assert.Equal(30, P.GoldAll);
            // The Tour board is read through a transaction that returns its data unchanged. It
            // must hold an entry named Player with a score of at least 300.
            var board = (System.Collections.Generic.List<object>)Firebase.Database.FirebaseDatabase.DefaultInstance.GetReference("Tour").RunTransaction(d => Firebase.Database.TransactionResult.Success(d)).Result.Value;
            Assert.Contains(board.Cast<System.Collections.Generic.Dictionary<string, object>>(), e => (string)e["name"] == "Player" && (int)e["score"] >= 300);
            // Continue returns to the menu with the tournament screen open, unlike the menu button
            // after a loss in the next test.
            Run("click BtnContinue", "frames 1");
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            Assert.True(Active("TouramentScreen"));
        }

        [Fact]
        public void MenuLeavesTheFirstScreenAsItWas()
        {
            Battle();
            Run("send Hero TakeDamage 100000 false", "send Hero OnDeath", "click BtnMenu", "frames 1");
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            Assert.False(Active("TouramentScreen"));
        }

        [Fact]
        public void WinTutorialStepsOnEachTapOrIsSkipped()
        {
            Battle();
            // The first tap after Show moves to Step1. Two more taps finish the tutorial and
            // record slot 3 as done, and the skip button must set it the same way.
            Run("send TutorialPanelWin Show", "tap");
            Assert.True(Active("TutorialPanelWin/Step1"));
            Run("tap", "tap");
            Assert.Equal(1, P.Tutorials[3]);
            Assert.False(Active("TutorialPanelWin"));
            P.Tutorials[3] = 0;
            Run("send TutorialPanelWin Show", "click TutorialPanelWin/BtnSkip");
            Assert.Equal(1, P.Tutorials[3]);
            Assert.False(Active("TutorialPanelWin"));
        }
    }
}
