/*
 * Runs a two-step tutorial overlay: Show opens the first step, and Show2 hides it and opens the
 * second. The skip button, wired in Start, writes shared Perloader state and then closes the
 * overlay.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BRITEVEX.UI.Upgrade
{
    public class TutorialUpgrade : MonoBehaviour
    {
        [SerializeField] private Button btnSkip;
        [SerializeField] private GameObject tutorial1;
        [SerializeField] private GameObject tutorial2;


        // Start is called before the first frame update
        void Start()
        {
            btnSkip.onClick.AddListener(OnSkip);
        }

        private void OnSkip()
        {
            // Skipping changes shared state as well as the display, so other code that reads
            // Perloader.ins sees this entry set.
            Perloader.ins.Tutorials[4] = 1;
            if (Perloader.ins.tutorialChooseWeapon == 1)
            {
                // Only a value of 1 is reset to 0; any other value is left as it is.
                Perloader.ins.tutorialChooseWeapon = 0;
            }

            Hide();
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void Show()
        {
            gameObject.SetActive(true);
            tutorial1.SetActive(true);
        }

        public void Show2()
        {
            gameObject.SetActive(true);
            tutorial1.SetActive(false);
            tutorial2.SetActive(true);
        }
    }
}
