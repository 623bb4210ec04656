using TMPro;
using UnityEngine;

namespace BRITEVEX.UI.Upgrade
{
    /// <summary>
    /// One stat row of the upgrade screen: its level, its value and what the next level adds.
    /// </summary>
    public class CharacterUpgrade : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI levelText;
        [SerializeField] private TextMeshProUGUI valueText;
        [SerializeField] private TextMeshProUGUI gainText;

        public void SetInit(int level, float value, float gain)
        {
            levelText.text = "Lv" + level;
            valueText.text = value.ToString();
            gainText.text = "+" + gain;
        }
    }
}
