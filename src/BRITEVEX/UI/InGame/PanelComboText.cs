/*
 * Displays a combo score as up to two digit sprites and shows or hides the panel; comboTextSprires
 * is indexed by digit value.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BRITEVEX.UI.InGame
{
    public class PanelComboText : MonoBehaviour
    {
        [SerializeField] private Image img1;
        [SerializeField] private Image img2;

        [SerializeField] private Sprite[] comboTextSprires;

        public void Show(int score)
        {
            // Scores of 100 or more leave the digit images unchanged, but the panel is still
            // activated.
            if (score < 100)
            {
                // For 47, remainder is 7 and score becomes 4, so img1 shows sprite 4 and img2
                // shows sprite 7.
                var remainder = score % 10;
                score = score / 10;
                //max 99 point
                if (score > 0)
                {
                    if (!img1.enabled)
                    {
                        img1.enabled = true;
                    }
                    img1.sprite = comboTextSprires[score];
                }
                else
                {
                    // Single-digit scores hide the tens image.
                    img1.enabled = false;
                }
                img2.sprite = comboTextSprires[remainder];
            }
            gameObject.SetActive(true);
        }

        public void OffPanel()
        {
            gameObject.SetActive(false);
        }
    }
}
