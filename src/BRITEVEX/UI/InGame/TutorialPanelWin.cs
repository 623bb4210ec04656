using Facebook.Unity;
using UnityEngine;
#pragma warning disable IDE1006
// ReSharper disable once CheckNamespace
namespace BRITEVEX.UI.InGame
{
    public class TutorialPanelWin : MonoBehaviour
    {
        [SerializeField] private UnityEngine.UI.Button skipBtn;
        [SerializeField] private GameObject[] steps;
        private int count;

        private void Start()
        {
            skipBtn.onClick.AddListener(OnSkip);
        }

        private void OnSkip()
        {
            Perloader.ins.Tutorials[3] = 1;
            Hide();
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }
        public void Hide()
        {
            gameObject.SetActive(false);
        }
        private void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                steps[count].SetActive(false);
                count++;
                if (count < steps.Length)
                {
                    steps[count].SetActive(true);
                }
                else
                {
                    Perloader.ins.Tutorials[3] = 1;
                    Hide();
                }
            }
        }
    }
}
