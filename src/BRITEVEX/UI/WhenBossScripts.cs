using UnityEngine;
using UnityEngine.UI;

namespace BRITEVEX.UI
{
    public class WhenBossScripts : MonoBehaviour
    {
        private CanvasGroup fadeGr;
        private float loadTime;
        private float minimumShowTime = 5;
        private bool isIdle = true;
        private float openTime;
        void Start()
        {
            fadeGr = GetComponent<CanvasGroup>();
        }

        // Update is called once per frame
        void Update()
        {
            if(isIdle)
            {
                return;
            }
            // The fade runs on the time since Open.
            float time = Time.time - openTime;
            fadeGr.alpha = 1 - time;
            if (time > minimumShowTime && loadTime != 0)
            {
                fadeGr.alpha = time - minimumShowTime;
                if (fadeGr.alpha >= 1)
                {
                    fadeGr.alpha = 0;                    
                    isIdle = true;
                }
            }
        }
        /// <summary>
        /// The fade is held until at least minimumShowTime seconds have passed since Open.
        /// </summary>
        public void Open()
        {
            isIdle = false;
            openTime = Time.time;
            fadeGr.alpha = 1;
            if (Time.time < minimumShowTime)
            {
                loadTime = minimumShowTime;
            }
            else
            {
                loadTime = Time.time;
            }
            Debug.Log("test");
        }
    }
}
