using UnityEngine;
using UnityEngine.UI;

namespace BRITEVEX.UI
{
    public class WhenBossScripts : MonoBehaviour
    {
        private CanvasGroup fadeGr;
        private float loadTime;
        private float minimumLogotime = 5;
        private bool isLoad = true;
        private float openTime;
        void Start()
        {
            fadeGr = GetComponent<CanvasGroup>();
        }

        // Update is called once per frame
        void Update()
        {
            if(isLoad)
            {
                return;
            }
            // The fade runs on the time since Open.
            float time = Time.time - openTime;
            fadeGr.alpha = 1 - time;
            if (time > minimumLogotime && loadTime != 0)
            {
                fadeGr.alpha = time - minimumLogotime;
                if (fadeGr.alpha >= 1)
                {
                    fadeGr.alpha = 0;                    
                    isLoad = true;
                }
            }
        }
        /// <summary>
        /// The fade is held until at least minimumLogotime seconds have passed since Open.
        /// </summary>
        public void Open()
        {
            isLoad = false;
            openTime = Time.time;
            fadeGr.alpha = 1;
            if (Time.time < minimumLogotime)
            {
                loadTime = minimumLogotime;
            }
            else
            {
                loadTime = Time.time;
            }
            Debug.Log("test");
        }
    }
}
