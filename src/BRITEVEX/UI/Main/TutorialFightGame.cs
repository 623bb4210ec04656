/*
 * Tutorial panel whose fight button opens the map screen and logs a finish event, and whose skip
 * button logs a skip event, hides the panel and sets tutorial flag 1 in Perloader.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace BRITEVEX.UI.Main
{
    public class TutorialFightGame : MonoBehaviour
    {
        [SerializeField] private Button fightBtn;
       
        [SerializeField] private Button skipBtn;
        void Start()
        {
            fightBtn.onClick.AddListener(OpenMap);
            skipBtn.onClick.AddListener(OnSkip);
         
        }
        /// <summary>
        /// This leaves the panel active and the tutorial flag unchanged; only skipping sets the
        /// flag.
        /// </summary>
        void OpenMap()
        {
            Debug.Log("TODO:Open OpenMap");
            GameManager.ins.mapScreen.Show();
            FB.LogAppEvent(Perloader.ins.versionBuild + "_TT_finish", 1f, null);
        }
        void OnSkip()
        {
            FB.LogAppEvent(Perloader.ins.versionBuild + "_TT_skip", 1f, null);
            Hide();
            Perloader.ins.Tutorials[1] = 1;
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }
        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
