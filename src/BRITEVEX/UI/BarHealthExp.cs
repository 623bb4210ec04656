/*
 * Draws a health or experience gauge chosen by typeBar. Each frame, currentPoint over maxPoint
 * sets the image fill, turns a pointer by up to 180 degrees and writes a percentage.
 * SetHitPointFristTime starts full, SetExpFirstTime starts at a given amount, and OnHitPoint
 * updates the current value.
 */
using UnityEngine;
using UnityEngine.UI;
using BRITEVEX.Battle;
namespace BRITEVEX.UI
{
    public class BarHealthExp : MonoBehaviour {
        enum TypeBar { Health,Exp}
        [SerializeField]
        TypeBar typeBar;
        public Image bar;
        public RectTransform imgPoint;
        public Text text;
        public float currentPoint;
        public float maxPoint;
        private float buttonAngle;                
        void Start () {
		}
		
		// Update is called once per frame
		void Update () {
            HealthChange();
		}
        void HealthChange()
        {
            var precentValue = currentPoint / maxPoint;
            bar.fillAmount = precentValue;

            if (typeBar == TypeBar.Health)
            {
                // Health turns the pointer clockwise and rounds up, so 0.991 shows "100%";
                // experience turns the other way and truncates, so 0.999 shows "99%". A ratio of
                // 0.5 gives 90 degrees either way.
                buttonAngle = precentValue * 180;
                imgPoint.localEulerAngles = new Vector3(0, 0, -buttonAngle);
                text.text = Mathf.Ceil(precentValue * 100) + "%";
            }
            else
            {
                text.text = (int)(precentValue * 100) + "%";
                buttonAngle = precentValue * 180;
                imgPoint.localEulerAngles = new Vector3(0, 0, buttonAngle);
            }
        }
        public void OnHitPoint(float currentPoint)
        {
            this.currentPoint = currentPoint;
        }
        public void SetHitPointFristTime(float maxHitPoint)
        {
            maxPoint = maxHitPoint;
            currentPoint = maxHitPoint;
        }
        public void SetExpFirstTime(float maxExp,float currentExp)
        {
            maxPoint = maxExp;
            currentPoint = currentExp;
        }
    }
}
