/*
 * Tests the tournament screen's entry cost and play, the video entry, the leaderboard, and the
 * shop's card and investment purchases. Menu() marks tutorials 1 and 4 done before the caller's
 * setup, so their overlays stay off. Leaderboard scores go in through FireBaseManager messages or
 * straight into the database's value store. Purchases complete only after Store.PayNextPurchase.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BRITEVEX.Battle;
using BRITEVEX.Contans;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class TourTests : Play
    {
        void Menu(Action<Perloader> setup = null) => Load("Menu", p => { p.Tutorials[1] = 1; p.Tutorials[4] = 1; setup?.Invoke(p); });

        [Fact]
        public void PlayTakesTheCardsAndATurnAndStartsAnArenaBattle()
        {
            // Default state shows a cost of 1 card and 6 turns. Playing spends that card and one
            // turn, opens an arena battle and logs the play event once.
            Menu();
            Run("click MenuBar/BtnTour");
            Assert.Equal("1", Text("TouramentScreen/Ticket"));
            Assert.Equal("6", Text("TouramentScreen/Turn"));
            Run("click TouramentScreen/BtnPlay", "click PlayTourDialog/BtnPlay", "frames 2");
            Assert.Equal("Battle", SceneManager.GetActiveScene().name);
            Assert.Equal(0, P.Card);
            Assert.Equal(5, P.numberTurnTour);
            Assert.Equal(CONSTANTS.TypeManager.Arena, BattleManager.ins.typeManager);
            Assert.Equal(1, Count("1.0_PlayGame"));
        }

        /// <summary>
        /// The rows fit a cost of 2^(6 - turns): 6 turns cost 1, 5 cost 2, 3 cost 8. Play is
        /// enabled when cards cover the cost. With 0 turns the cost reads 0 and play stays off even
        /// with 50 cards.
        /// </summary>
        [Theory]
        [InlineData(3, 8, 8, true)]
        [InlineData(5, 1, 2, false)]
        [InlineData(0, 50, 0, false)]
        public void EntryCostDoublesAsTurnsRunOut(int turns, int cards, int cost, bool canPlay)
        {
            Menu(p => { p.numberTurnTour = turns; p.Card = cards; });
            Run("click MenuBar/BtnTour");
            Assert.Equal(cost, Get<BRITEVEX.UI.Tourament.TouramentScreen>("TouramentScreen").numberCard);
            Assert.Equal(canPlay, Enabled("TouramentScreen/BtnPlay"));
        }

        [Fact]
        public void PlayOpensAgainOnceTheCardsAreThere()
        {
            // The button is rechecked when the screen reopens, so cards added while it was closed
            // enable it.
            Menu(p => p.Card = 0);
            Run("click MenuBar/BtnTour");
            Assert.False(Enabled("TouramentScreen/BtnPlay"));
            Run("click TouramentScreen/Back", "set Perloader Perloader.Card 5", "click MenuBar/BtnTour");
            Assert.True(Enabled("TouramentScreen/BtnPlay"));
        }

        [Fact]
        public void AWatchedVideoGivesAFreeEntryOnceAndTurnsStayAtZero()
        {
            // With no cards and no turns, a watched video opens the play dialog. That entry takes
            // no cards or turns, and the video button stays hidden after the menu reloads.
            Menu(p => { p.Card = 0; p.numberTurnTour = 0; });
            Run("click MenuBar/BtnTour", "click BtnWatchVideo");
            Assert.Equal(1, P.watchVideoTour);
            Assert.False(Active("BtnWatchVideo"));
            Assert.True(Active("PlayTourDialog"));
            Run("click PlayTourDialog/BtnPlay", "frames 2");
            Assert.Equal("Battle", SceneManager.GetActiveScene().name);
            Assert.Equal(0, P.Card);
            Assert.Equal(0, P.numberTurnTour);
            Run("load Menu", "click MenuBar/BtnTour");
            Assert.False(Active("BtnWatchVideo"));
        }

        [Fact]
        public void LeaderboardShowsBestScoresFirstWithTheirPlaceSprites()
        {
            // Top sends 900000 and then 100, and the board keeps 900000 for Top. The second row
            // uses the reward0, rank1 and panel1 sprites.
            Menu();
            Run("send FireBaseManager AddTourToLeaders Top 900000", "send FireBaseManager AddTourToLeaders Next 800000",
                "send FireBaseManager AddTourToLeaders Top 100", "click MenuBar/BtnTour");
            Assert.Equal("Top", Text("LeaderBoard/Scroller/Cell0/Name"));
            Assert.Equal("900000", Text("LeaderBoard/Scroller/Cell0/Score"));
            Assert.Equal("800000", Text("LeaderBoard/Scroller/Cell1/Score"));
            Assert.Equal(new[] { "reward0", "rank1", "panel1" }, new[] { "Reward", "Rank", "Panel" }.Select(i => Get<Image>("LeaderBoard/Scroller/Cell1/" + i).sprite.name));
            // A score added with the menu open does not show when the screen reopens. It shows
            // only after Menu() restarts from Loading.
            Run("send FireBaseManager AddTourToLeaders Newcomer 950000", "click TouramentScreen/Back", "click MenuBar/BtnTour");
            Assert.Equal("Top", Text("LeaderBoard/Scroller/Cell0/Name"));
            Menu();
            Run("click MenuBar/BtnTour");
            Assert.Equal("Newcomer", Text("LeaderBoard/Scroller/Cell0/Name"));
        }

        [Fact]
        public void WithoutInternetTheLeaderboardSaysSoAndTriesAgain()
        {
            // The base constructor makes the network reachable. This test turns it off and back on
            // around screen openings.
            Menu();
            Application.internetReachability = NetworkReachability.NotReachable;
            Run("click MenuBar/BtnTour");
            Assert.True(Active("NeedInternet"));
            Assert.Null(Find("LeaderBoard/Scroller/Cell0"));
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Run("send FireBaseManager AddTourToLeaders Top 900000", "click TouramentScreen/Back", "click MenuBar/BtnTour");
            Assert.False(Active("NeedInternet"));
            Assert.NotNull(Find("LeaderBoard/Scroller/Cell0"));
            Menu();
            // Edits the database's value store directly. An entry with a name but no score still
            // hides the loading indicator. Removing it and sending a score again brings the cells
            // back.
            var store = Firebase.Database.FirebaseDatabase.DefaultInstance.values;
            store["Tour"] = new List<object> { new Dictionary<string, object> { { "name", "NoScore" } } };
            Run("click MenuBar/BtnTour");
            Assert.False(Active("LeaderBoard/Loading"));
            store.Remove("Tour");
            Run("send FireBaseManager AddTourToLeaders Top 900000", "click TouramentScreen/Back", "click MenuBar/BtnTour");
            Assert.NotNull(Find("LeaderBoard/Scroller/Cell0"));
        }

        [Fact]
        public void TourShopSellsCardsForGems()
        {
            // 60 gems enable the first four packs. Pack 3 costs 30 and adds 5 cards to the
            // starting 1. With 30 gems left only three packs stay enabled, and an unaffordable
            // OnBuy changes nothing.
            Menu(p => p.Gem = 60);
            Run("click MenuBar/BtnShop");
            Assert.Equal(new[] { true, true, true, true, false, false }, Enumerable.Range(1, 6).Select(i => Enabled("BtnTour" + i)));
            Run("click BtnTour3");
            Assert.Equal(30, P.Gem);
            Assert.Equal(6, P.Card);
            Assert.Equal(new[] { true, true, true, false }, Enumerable.Range(1, 4).Select(i => Enabled("BtnTour" + i)));
            Run("set Perloader Perloader.Gem 5", "send TourShop OnBuy 1");
            Assert.Equal(5, P.Gem);
            Assert.Equal(6, P.Card);
        }

        [Fact]
        public void InvestmentPacksAreGrantedOnlyWhenPaid()
        {
            // Gems start at 20. An unpaid buy shows a notice and grants nothing. OnPurchase with
            // investment2 throws, and the exception reaches the test through PlayerLoop.rethrow.
            // Calling DoneBuyInvestment1 directly is refused in Run's output.
            Menu();
            Run("click MenuBar/BtnShop", "click BtnNext");
            Assert.Equal("2.99$", Text("InvestmentShop/Money"));
            Run("click BtnPrevious");
            Assert.Equal("1.99$", Text("InvestmentShop/Money"));
            Run("click BtnBuy");
            Assert.Equal("The purchase was not completed", Text("NotificationDialog/Text"));
            Assert.Equal(0, P.InvestmentType);
            Assert.Equal(20, P.Gem);
            Assert.Throws<ArgumentException>(() => Run("send IAPManager OnPurchase investment2 True"));
            Assert.Contains("refused", Run("send InvestmentShop DoneBuyInvestment1"));
            Assert.Equal(0, P.InvestmentType);
            Assert.Equal(20, P.Gem);
            // A paid first pack sets type 1, adds 100 gems and sets a deadline 168 hours ahead,
            // checked within a 0.1-hour window. After the shop reopens, the buy button is gone.
            Store.PayNextPurchase();
            Run("click BtnBuy");
            Assert.Equal(1, P.InvestmentType);
            Assert.Equal(120, P.Gem);
            Assert.InRange(DateTime.Parse(P.TimeLeftInvestment) - DateTime.Now, TimeSpan.FromHours(167.9), TimeSpan.FromHours(168));
            Run("click NotificationDialog/Back", "click ShopScreen/Back", "click MenuBar/BtnShop");
            Assert.False(Active("BtnBuy"));
        }

        [Fact]
        public void TheSecondPackGivesMoreGemsForThirtyDays()
        {
            // The second pack adds 140 gems to the starting 20 and sets a 720-hour deadline.
            Menu();
            Run("click MenuBar/BtnShop", "click BtnNext");
            Store.PayNextPurchase();
            Run("click BtnBuy");
            Assert.Equal(2, P.InvestmentType);
            Assert.Equal(160, P.Gem);
            Assert.InRange(DateTime.Parse(P.TimeLeftInvestment) - DateTime.Now, TimeSpan.FromHours(719.9), TimeSpan.FromHours(720));
        }
    }
}
