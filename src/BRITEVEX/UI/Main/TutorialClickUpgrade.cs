/*
 * Tutorial panel with two buttons: upgrade opens the upgrade screen and logs a finish event, while
 * skip logs a skip event, hides the panel and marks tutorial step 4 as done in Perloader's shared
 * flags. Each event name is prefixed with the build version.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
namespace BRITEVEX.UI.Main
{
    public class TutorialClickUpgrade : MonoBehaviour
    {
        [SerializeField] private Button btnUpgrade;
        [SerializeField] private Button skipBtn;

        void Start()
        {
            skipBtn.onClick.AddListener(OnSkip);
            btnUpgrade.onClick.AddListener(OpenUpgrade);
        }
        
        public void Show()
        {
            gameObject.SetActive(true);
        }
        public void Hide()
        {
            gameObject.SetActive(false);
        }
        void OnSkip()
        {
            FB.LogAppEvent(Perloader.ins.versionBuild + "_5_skip_tutorial_PlayGame", 1f, null);
            Hide();
            Perloader.ins.Tutorials[4] = 1;
            // Only a value of 1 is cleared to 0; any other value is left as is.
            if(Perloader.ins.tutorialChooseWeapon==1)
            Perloader.ins.tutorialChooseWeapon = 0;

        }
        void OpenUpgrade()
        {
            Debug.Log("TODO:Open Upgrade");
            GameManager.ins.upgradeScreen.Show();
            FB.LogAppEvent(Perloader.ins.versionBuild + "_5_finish_tutorial_PlayGame", 1f, null);
        }

    }
}
