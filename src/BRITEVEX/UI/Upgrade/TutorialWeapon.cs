/*
 * Shows the level of the second owned weapon and, for two known display names, its sprite. For any
 * other name the image keeps its current sprite. The owned list needs at least two names by the
 * time Start runs.
 */
using UnityEngine;
using UnityEngine.UI;
using BRITEVEX.DB;
using TMPro;

namespace BRITEVEX.UI.Upgrade
{
    public class TutorialWeapon : MonoBehaviour
    {
        [SerializeField] private Image weaponImg = null;
        [SerializeField] private TextMeshProUGUI levelText = null;
        [SerializeField] private Sprite[] weapons = null;

        // Start is called before the first frame update
        void Start()
        {
            Weapon weapon = LoadWeapon(Perloader.ins.listWeaponHero1[1]);
            string name = weapon.nameWeapon;
            levelText.text = "+" + weapon.level;
            switch (name)
            {
                case "thunder rapier":
                    weaponImg.sprite = weapons[0];
                    break;
                case "blaze blade":
                    weaponImg.sprite = weapons[1];
                    break;
                default:
                    break;
            }
        }
        private Weapon LoadWeapon(string nameWeapon)
        {
            return Resources.Load<Weapon>(string.Format("Weapon/{0}", nameWeapon));
        }
    }
}
