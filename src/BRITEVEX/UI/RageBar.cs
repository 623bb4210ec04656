/*
 * Drives a rage bar through two phases. After SetHitPointFristTime, the bar fills from
 * currentPoint over maxPoint as OnHitPoint feeds values; once the ratio reaches 1, a 15-second
 * countdown drains it. When the countdown ends the bar stops for good, unless OnHitPointUseBoost
 * was called, which returns it to the fill phase with the timer at zero.
 */
using UnityEngine;
using UnityEngine.UI;
using BRITEVEX.Battle;
using BRITEVEX.Contans;

namespace BRITEVEX.UI
{
    public class RageBar : MonoBehaviour {
        public Image bar;
        public float currentPoint;
        public float maxPoint;
        public float currentTime;
        private float timeRage;
        private bool isDone = false,isUseBoots;
        private bool isRage, isTime;

        private void Update()
        {
            if(isDone)
            {
                return;
            }
            if (isRage)
            {
                HealthChange();                
            }
            else if (isTime)
            {
                if (currentTime >= 15 && !isUseBoots)
                {
                    isDone = true;
                }
                else if (currentTime >= 15 && isUseBoots)
                {
                    // currentPoint is not reset here, so a value still at or above maxPoint sends
                    // the next frame straight back to the countdown.
                    isUseBoots = false;
                    currentTime = 0;
                    isRage = true;
                }
                TimeRage();
            }
        }
        void HealthChange()
        {
            var precentValue = currentPoint / maxPoint;
            bar.fillAmount = precentValue;
            if (precentValue >= 1)
            {
                isTime = true;
                isRage = false;
            }
        }
        void TimeRage()
        {
            currentTime += Time.deltaTime;
            // For example, at 6 seconds the fill is (15 - 6) / 15 = 0.6.
            var precentValue = (15 - currentTime) / 15;
            bar.fillAmount = precentValue;
        }
        public void OnHitPoint(float currentPoint)
        {
            this.currentPoint = currentPoint;
        }
        public void OnHitPointUseBoost(float currentPoint)
        {
            this.currentPoint = currentPoint;
            isUseBoots = true;
        }
        public void SetHitPointFristTime(float maxHitPoint)
        {
            isRage = true;
            maxPoint = maxHitPoint;
            currentPoint = 0;
        }
    }
}
