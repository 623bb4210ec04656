/*
 * Shows a weapon's name and description in a panel. Show colours the name with a colour the caller
 * passes in. Show2 also writes a level label and picks the name colour from a numeric type. Hide
 * just deactivates the panel.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace BRITEVEX.UI.Upgrade
{
    public class InfoWeapon : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI nameText;

        [SerializeField] private TextMeshProUGUI desText;

        [SerializeField] private TextMeshProUGUI levelText;

        public void Show(string name, string des, Color color)
        {
            gameObject.SetActive(true);
            nameText.text = name;
            nameText.color = color;
            desText.text = des;
        }

        public void Show2(string name, string des, int level, int type)
        {
            gameObject.SetActive(true);
            nameText.text = name;
            desText.text = des;
            // For a level of 3 the label reads "Lv3".
            levelText.text = "Lv" + level;
            // If type is outside 1 to 4, no case matches and the name keeps this default colour,
            // with every component zero, which is transparent black.
            Color color = new Color();
            switch (type)
            {
                case 1:
                    color = Color.white;
                    break;
                case 2:
                    color = Color.green;
                    break;
                case 3:
                    color = new Color32(188, 0, 255, 255);
                    break;
                case 4:
                    color = Color.yellow;
                    break;
            }

            nameText.color = color;
        }


        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
