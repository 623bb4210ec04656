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
            fadeGr.alpha = 1 - Time.time;
            if (Time.time > minimumLogotime && loadTime != 0)
            {
                fadeGr.alpha = Time.time - minimumLogotime;
                if (fadeGr.alpha >= 1)
                {
                    fadeGr.alpha = 0;                    
                    isLoad = true;
                }
            }
        }
        /// <summary>
        /// The fade is held until at least minimumLogotime seconds of Time.time have passed since
        /// the game started.
        /// </summary>
        public void Open()
        {
            isLoad = false;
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
