/*
 * Shows a skill icon loaded from Resources at UI/SkillIcon/<name> with a fill overlay that
 * OnCoolDown fills and Update drains.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BRITEVEX.UI
{
    public class UISpellSlotController : MonoBehaviour
    {
        [SerializeField]
        private Image skillSprite;
        [SerializeField]
        private Image skillFill;
        private bool currentCoolDownSkill;
        private float coolDownSkill;

        public void LoadSkill(string name, float coolDownSkill)
        {
            skillSprite.sprite = Resources.Load<Sprite>($"UI/SkillIcon/{name}");
            this.coolDownSkill = coolDownSkill;
        }

        /// <summary>
        /// Starts the cooldown: the fill is full, then empties over coolDownSkill seconds.
        /// </summary>
        public void OnCoolDown()
        {
            skillFill.fillAmount = 1;
            currentCoolDownSkill = true;
        }

        private void Update()
        {
            if (currentCoolDownSkill)
            {
                // The fill falls by 1/coolDownSkill per second, so a 4-second cooldown drops 0.25
                // each second; LoadSkill must set coolDownSkill first. Values at or below 0.01
                // snap to 0 and end the cooldown.
                skillFill.fillAmount -= 1.0f / coolDownSkill * Time.deltaTime;
                if (skillFill.fillAmount <= 0.01f)
                {
                    skillFill.fillAmount = 0;
                    currentCoolDownSkill = false;
                }
            }
        }
    }
}
