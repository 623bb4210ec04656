using TMPro;
using UnityEngine;

namespace BRITEVEX.UI.Upgrade
{
    /// <summary>
    /// The skills tab: the level of each of the active hero's skills, and one skill's detail.
    /// </summary>
    public class SkillUpgrade : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI[] levelTexts;
        [SerializeField] private GameObject detail;
        [SerializeField] private TextMeshProUGUI detailText;

        private int[] Levels
        {
            get { return Perloader.ins.indexHero == 0 ? Perloader.ins.SkillLevel : Perloader.ins.SkillLevelHero2; }
        }

        /// <summary>
        /// Hero 0 has 17 skills and hero 1 has 21; rows past the hero's skills are hidden.
        /// </summary>
        public void Init()
        {
            for (int i = 0; i < levelTexts.Length; i++)
            {
                levelTexts[i].gameObject.SetActive(i < Levels.Length);
                if (i < Levels.Length)
                    levelTexts[i].text = "Lv" + Levels[i];
            }
        }

        public void ShowDetail(int index)
        {
            detail.SetActive(true);
            detailText.text = "Skill " + (index + 1) + " Lv" + Levels[index];
        }

        public void OnCloseCheck()
        {
            if (detail.activeSelf)
                detail.SetActive(false);
        }
    }
}
