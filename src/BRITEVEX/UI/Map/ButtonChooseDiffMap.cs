/*
 * Handler that lets the player pick a map difficulty through the toggle it sits on. Any value
 * change on that toggle calls ChooseDiff. ChooseDiff either refuses the choice with a notification
 * and turns back on the toggle for LevelManager's current difficulty, or stores the new difficulty
 * and rebuilds the map for the world in LevelManager.indexWorld.
 */
using BRITEVEX.Battle;
using BRITEVEX.Contans;
using UnityEngine;
using UnityEngine.UI;
namespace BRITEVEX.UI.Map
{
    public class ButtonChooseDiffMap : MonoBehaviour
    {
        public MapScreen mapScreen;
        public CONSTANTS.Difficulty diff;
        Toggle toggleChoose;
        [SerializeField] Toggle[] toogleAll;
        private void Start()
        {
            toggleChoose = GetComponent<Toggle>();
            // The bool is ignored, so ChooseDiff also runs when this toggle is turned off.
            toggleChoose.onValueChanged.AddListener(on => ChooseDiff());
         
        }
        public void ChooseDiff()
        {
            Debug.Log(LevelManager.ins.indexWorldNow.ToString()+ "dsdsds"+LevelManager.ins.indexWorld);
            // This groups as (diff above maxDiff and indexWorldNow at most indexWorld) or
            // indexWorld above indexWorldNow, so the second part alone refuses every difficulty.
            if (diff > LevelManager.ins.maxDiff && LevelManager.ins.indexWorldNow <= LevelManager.ins.indexWorld||LevelManager.ins.indexWorld>LevelManager.ins.indexWorldNow)
            {

                GameManager.ins.notificationDialog.SetText("You must complete the" + "  " + CheckDiff() + " " + "mode first");
                GameManager.ins.notificationDialog.Show();
      
                toogleAll[(int)LevelManager.ins.diff].isOn = true;
            
               
            }
            else { 
            LevelManager.ins.diff = diff;
            // Worlds 1 to 4 each have their own init; for any other world only the stored
            // difficulty changes.
            if (LevelManager.ins.indexWorld == 1)
            {
                mapScreen.InitMap1(diff);
                    Debug.Log("Click" + LevelManager.ins.diff);
                }
                else if (LevelManager.ins.indexWorld == 2)
                {
                    mapScreen.InitMap2(diff);
                    Debug.Log("Click" + LevelManager.ins.diff);
                }
                else if (LevelManager.ins.indexWorld == 3)
                {
                    mapScreen.InitMap3(diff);
                    Debug.Log("Click" + LevelManager.ins.diff);
                }
                else if (LevelManager.ins.indexWorld == 4)
                {
                    mapScreen.InitMap4(diff);
                   
                }
            }


        }

        /// <summary>
        /// Hard gives "normal" and every other difficulty gives "hard".
        /// </summary>
        private string CheckDiff()
        {
            string checkDif = string.Empty;
            if(diff== CONSTANTS.Difficulty.Hard)
            {
                checkDif = "normal";
            }
            else
            {
                checkDif = "hard";
            }
            return checkDif; 
        }
       
    }
}
