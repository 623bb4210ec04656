using Facebook.Unity;
using UnityEngine;
#pragma warning disable IDE1006
// ReSharper disable once CheckNamespace
namespace BRITEVEX.UI.InGame
{
    public class TutorialInGame : MonoBehaviour
    {
        public static TutorialInGame ins;
        [SerializeField] private UnityEngine.UI.Button skipBtn;
        [SerializeField] private GameObject[] steps;
        public int count;

        private void Awake()
        {
            if (ins == null)
                ins = this;
            else
                Destroy(gameObject);
            skipBtn.onClick.AddListener(OnSkip);
        }

        private void OnSkip()
        {
            FB.LogAppEvent(Perloader.ins.versionBuild + "_2_skip_tutorial_PlayGame", 1.0f, null);
            Perloader.ins.Tutorials[2] = 1;
            Hide();
        }

        public void Show()
        {
            gameObject.SetActive(true);
            steps[count].SetActive(true);
        }
        public void Hide()
        {
            gameObject.SetActive(false);
        }
        private void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (count == 0 || count >= 7)
                {
                    steps[count].SetActive(false);
                    count++;
                    if (count < steps.Length)
                    {
                        steps[count].SetActive(true);
                    }

                    else
                    {
                        Perloader.ins.Tutorials[2] = 1;
                        Hide();
                        FB.LogAppEvent(Perloader.ins.versionBuild + "_2_finish_tutorial_PlayGame", 1.0f, null);
                    }
                }
            }
        }

        public void DoneTutorial(int index)
        {
            count = index;
            steps[count].SetActive(false);
            count++;
         
            if (count < steps.Length)
            {
                steps[count].SetActive(true);
            }
               
        }

    }
}
