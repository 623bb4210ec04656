/*
 * Sets up the menu scene. Awake makes the first instance reachable through ins and destroys later
 * copies. Start needs Perloader.ins to exist already; it opens the map or tournament screen, or
 * neither for None, then at most one tutorial.
 */
using BRITEVEX.UI.Main;
using BRITEVEX.UI.Map;
using BRITEVEX.UI.Tourament;
using BRITEVEX.UI.Upgrade;
using BRITEVEX.UISystem;
using UnityEngine;

namespace BRITEVEX.UI
{
    /// <summary>
    /// The menu scene. At start it opens the screen that Perloader.screenFirst names, then the
    /// first tutorial not yet done.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        public static GameManager ins;
        public UpgradeScreen upgradeScreen;
        public MapScreen mapScreen;
        public NotificationDialog notificationDialog;
        public UISystemScreen settingDialog;
        public PlayTourDialog playTourDialog;
        [SerializeField] private TouramentScreen touramentScreen;
        [SerializeField] private TutorialFightGame tutorialFightGame;
        [SerializeField] private TutorialClickUpgrade tutorialClickUpgrade;

        private void Awake()
        {
            if (ins == null)
                ins = this;
            else
                Destroy(gameObject);
        }

        private void Start()
        {
            if (Perloader.ins.screenFirst == ScreenFirst.Map)
            {
                mapScreen.Show();
            }
            else if (Perloader.ins.screenFirst == ScreenFirst.Tour)
            {
                touramentScreen.Show();
            }

            // Only entries 1 and 4 are checked, with 0 meaning not done; when both are 0, only the
            // fight tutorial shows.
            if (Perloader.ins.Tutorials[1] == 0)
            {
                tutorialFightGame.Show();
            }
            else if (Perloader.ins.Tutorials[4] == 0)
            {
                tutorialClickUpgrade.Show();
            }
        }
    }
}
