/*
 * Shows details for one of six weapons in a list. Show(index) puts that weapon's name and
 * description into one of three shared info panels, hides the other two, sets the idle hero's skin
 * by a fixed name and turns on the matching highlight object. Entries 1 and 4 share the first
 * panel, 2 and 5 the second, and 3 and 6 the third, each with its own text colour. The last
 * highlight and the last panel shown are kept in fields, so the next Show can switch the old
 * highlight off and OnDisable can hide both.
 */
using UnityEngine;
using BRITEVEX.DB;
using BRITEVEX.Contans;

namespace BRITEVEX.UI.Upgrade
{
    public class FrameListWeapon : MonoBehaviour
    {
        /// <summary>
        /// Weapon data for list entries 1 to 6, read here only for its name and description.
        /// </summary>
        [SerializeField] private Weapon weapon1 = null;
        [SerializeField] private Weapon weapon2 = null;
        [SerializeField] private Weapon weapon3 = null;
        [SerializeField] private Weapon weapon4 = null;
        [SerializeField] private Weapon weapon5 = null;
        [SerializeField] private Weapon weapon6 = null;

        /// <summary>
        /// Three info panels shared by the six entries; which panel an entry uses is fixed inside
        /// Show.
        /// </summary>
        [SerializeField] private InfoWeapon inforWeapon1 = null;
        [SerializeField] private InfoWeapon inforWeapon2 = null;
        [SerializeField] private InfoWeapon inforWeapon3 = null;

        /// <summary>
        /// Highlight objects indexed by entry minus one, so Show(1) uses element 0 and Show(6)
        /// needs at least six elements.
        /// </summary>
        [SerializeField] private GameObject[] chooseObj = null;

        [SerializeField] private CheckWeaponIdle hero1Idle = null;

        /// <summary>
        /// The highlight and panel from the latest Show; both stay null until Show is first called.
        /// </summary>
        GameObject holdObj;
        InfoWeapon holdInfo;

        private void Start()
        {
            
        }
        /// <summary>
        /// Resets the idle skin to a fixed name and hides whatever the last Show turned on, so the
        /// list reopens with nothing highlighted.
        /// </summary>
        private void OnDisable()
        {
            hero1Idle.SetSkin("ds");
            if (holdObj != null)
                holdObj.SetActive(false);
            if (holdInfo != null)
                holdInfo.Hide();
        }
        public void Show(int index)
        {
            // Each case fills one panel, hides the other two and sets the skin. For example,
            // Show(5) writes weapon5 into inforWeapon2 with a purple Color32 and hides panels 1
            // and 3.
            switch(index)
            {
                case 1:
                    inforWeapon1.Show(weapon1.nameWeapon, weapon1.des,Color.white);
                    inforWeapon2.Hide();
                    inforWeapon3.Hide();
                    hero1Idle.SetSkin("thunder rapier");
                    holdInfo = inforWeapon1;
                    break;
                case 2:
                    inforWeapon2.Show(weapon2.nameWeapon, weapon2.des, Color.white);
                    inforWeapon1.Hide();
                    inforWeapon3.Hide();
                    hero1Idle.SetSkin("blaze blade");
                    holdInfo = inforWeapon2;
                    break;
                case 3:
                    inforWeapon3.Show(weapon3.nameWeapon, weapon3.des, Color.green);
                    inforWeapon1.Hide();
                    inforWeapon2.Hide();
                    hero1Idle.SetSkin("cyclone egde");
                    holdInfo = inforWeapon3;
                    break;
                case 4:
                    inforWeapon1.Show(weapon4.nameWeapon, weapon4.des, new Color32(188, 0, 255, 255));
                    inforWeapon2.Hide();
                    inforWeapon3.Hide();
                    hero1Idle.SetSkin("jade steel");
                    holdInfo = inforWeapon1;
                    break;
                case 5:
                    inforWeapon2.Show(weapon5.nameWeapon, weapon5.des, new Color32(188, 0, 255, 255));
                    inforWeapon1.Hide();
                    inforWeapon3.Hide();
                    hero1Idle.SetSkin("eclipse sabre");
                    holdInfo = inforWeapon2;
                    break;
                case 6:
                    inforWeapon3.Show(weapon6.nameWeapon, weapon6.des, Color.yellow);
                    inforWeapon1.Hide();
                    inforWeapon2.Hide();
                    hero1Idle.SetSkin("emperor sword");
                    holdInfo = inforWeapon3;
                    break;
                default:
                    break;
            }
            // The previous highlight goes off before the new one comes on, so only one stays lit.
            // Picking the same entry twice turns it off and then straight back on.
            if (holdObj != null)
                holdObj.SetActive(false);
            chooseObj[index-1].SetActive(true);
            holdObj = chooseObj[index-1];
        }
        
    }
}
