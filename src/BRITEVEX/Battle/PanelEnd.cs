/*
 * Shows the end-of-battle results, adds the earned gold to the player's totals and posts the score
 * to the tour leaderboard. Both buttons then load the Menu scene, and Continue first asks for the
 * tour screen.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
namespace BRITEVEX.Battle
{
    public class PanelEnd : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI enemyKilledText;
        [SerializeField] private TextMeshProUGUI timeText;
        [SerializeField] private TextMeshProUGUI totalScoreText;

        [SerializeField] private TextMeshProUGUI goldText;
        [SerializeField] private TextMeshProUGUI expText;
        [SerializeField] private Button btnContinue;
        [SerializeField] private Button btnMenu;

        // Use this for initialization
        void Start()
        {
            btnContinue.onClick.AddListener(OnContinue);
            btnMenu.onClick.AddListener(OnMainMenu);
        }

        /// <summary>
        /// Each call adds the gold to both Gold and GoldAll and posts a new leaderboard entry, so
        /// calling it twice for one battle counts the reward twice.
        /// </summary>
        public void Show(int enemyKilled, string time, int totalScore, int gold, int exp)
        {
            gameObject.SetActive(true);
            enemyKilledText.text = enemyKilled.ToString();
            timeText.text = time;
            totalScoreText.text = totalScore.ToString();
            goldText.text = gold.ToString();
            expText.text = exp.ToString();

            Perloader.ins.Gold += gold;
            Perloader.ins.GoldAll += gold;
            BRITEVEX.UI.IAP.FireBaseManager.ins.AddTourToLeaders(Perloader.ins.Name, totalScore);
        }
        private void OnContinue()
        {
            // This is set before the Menu scene loads so that scene can read it. OnMainMenu leaves
            // it unchanged.
            Perloader.ins.screenFirst = ScreenFirst.Tour;
            LoadingPanel.ins.LoadLevel("Menu");
        }
        private void OnMainMenu()
        {
            LoadingPanel.ins.LoadLevel("Menu");
        }
    }
}
