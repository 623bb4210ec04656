/*
 * Shows a boss's health as a slider and a rounded-up percentage, redrawn every frame from the last
 * OnHitPoint value against the maximum set by SetHitPointFristTime.
 */
using UnityEngine;
using UnityEngine.UI;
using BRITEVEX.Battle;

namespace BRITEVEX.UI
{
    public class BarHealthBoss : MonoBehaviour
    {

        [SerializeField]
        private Text healthTxt;

        [SerializeField]
        private Slider sliderHealth;

        private float currentPoint;
        private float maxPoint;

        void Start()
        {
        }
        void Update()
        {
            HealthChange();
        }
        void HealthChange()
        {
            // SetHitPointFristTime must run first so maxPoint is nonzero. For example, 37.2 of 100
            // gives a slider value of 0.372 and the text "38%".
            var precentValue = currentPoint / maxPoint;
            sliderHealth.value = precentValue;
            healthTxt.text = Mathf.Ceil(precentValue*100)+"%";
        }
        public void SetHitPointFristTime(float maxHitPoint)
        {
            maxPoint = maxHitPoint;
            currentPoint = maxHitPoint;
        }
        public void OnHitPoint(float currentPoint)
        {
            this.currentPoint = currentPoint;
        }
    }
}
