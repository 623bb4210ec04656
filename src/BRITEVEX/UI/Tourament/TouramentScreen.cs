/*
 * Drives the tournament screen. Each Show refreshes the leaderboard and turns the remaining
 * tournament turns into a card cost. It writes both numbers to the labels and enables Play only
 * when turns and cards are enough. It hides the video button once its flag is set, then shows the
 * screen through the base class. Play and a finished rewarded ad both open the same tournament
 * play dialog, and Settings opens the settings dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using BRITEVEX.UI.TouramentDiaLog;
using BRITEVEX.UISystem;
using TMPro;
using UnityEngine.Advertisements;

namespace BRITEVEX.UI.Tourament
{
    public class TouramentScreen : UISystemScreen
    {
        [SerializeField] private TouramentLeaderBoard tourLeaderBoard;
        [SerializeField] private Button btnPlay;
        [SerializeField] private Button settingbtn;

        [SerializeField] private TextMeshProUGUI tickerText;
        [SerializeField] private TextMeshProUGUI turnText;
        public int numberCard;

        [SerializeField] private Button watchVideoBtn;
        private void Start()
        {
            btnPlay.onClick.AddListener(OnPlay);
            settingbtn.onClick.AddListener(OnSetting);
            watchVideoBtn.onClick.AddListener(WatchVideo);
        }

        public override void Show()
        {
            tourLeaderBoard.Show();
            // The cost doubles as turns run out, so it equals 2^(6 - turns): 6 turns cost 1 card,
            // 3 turns cost 8, 1 turn costs 32; a turn count outside 1–6 matches no case and keeps
            // the numberCard from the previous Show.
            switch (Perloader.ins.numberTurnTour)
            {
                case 6:
                    numberCard = 1;
                    break;
                case 5:
                    numberCard = 2;
                    break;
                case 4:
                    numberCard = 4;
                    break;
                case 3:
                    numberCard = 8;
                    break;
                case 2:
                    numberCard = 16;
                    break;
                case 1:
                    numberCard = 32;
                    break;

            }

            tickerText.text = numberCard.ToString();
            turnText.text = Perloader.ins.numberTurnTour.ToString();

            // Play is blocked when no turns remain or the player holds fewer cards than the cost,
            // and open again once both are there.
            if (Perloader.ins.numberTurnTour <= 0 || Perloader.ins.Card < numberCard)
            {
                btnPlay.interactable = false;
            }
            else
            {
                btnPlay.interactable = true;
            }

            // Only hides the button; nothing here shows it again, so once the flag is 1 it stays
            // hidden on every later Show.
            if (Perloader.ins.watchVideoTour == 1)
            {
                watchVideoBtn.gameObject.SetActive(false);
            }

            base.Show();
        }

        private void OnPlay()
        {
            GameManager.ins.playTourDialog.Show();
        }

        private void WatchVideo()
        {
            // The flag is set and the button hidden before the ad is requested, so the chance is
            // used up whatever the ad result or readiness.
            Perloader.ins.watchVideoTour = 1;
            watchVideoBtn.gameObject.SetActive(false);
            ShowAdWatch();
        }

        private void OnSetting()
        {
            GameManager.ins.settingDialog.Show();
        }

        public void ShowAdWatch()
        {
            // When no rewarded ad is ready nothing is shown and no callback comes.
            if (Advertisement.IsReady("rewardedVideo"))
            {
                var options = new ShowOptions { resultCallback = HandleAdResultWatchVideo };
                Advertisement.Show("rewardedVideo", options);
            }
        }

        private void HandleAdResultWatchVideo(ShowResult result)
        {
            // Only a finished ad grants the reward of opening the play dialog; skipped and failed
            // results do nothing.
            switch (result)
            {
                case ShowResult.Finished:
                    GameManager.ins.playTourDialog.Show();
                    break;
                case ShowResult.Skipped:
                    break;
                case ShowResult.Failed:
                    break;
            }
        }
    }
}
