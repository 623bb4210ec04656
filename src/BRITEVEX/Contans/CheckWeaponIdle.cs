using BRITEVEX.DB;
using Spine.Unity;
using UnityEngine;

namespace BRITEVEX.Contans
{
    /// <summary>
    /// The idle hero on the upgrade screen, dressed in the skin of a weapon.
    /// </summary>
    public class CheckWeaponIdle : MonoBehaviour
    {
        [SerializeField] private SkeletonAnimation skeletonAnimation;

        /// <summary>
        /// Shows the skin of the weapon the player has chosen.
        /// </summary>
        public void SetSkin()
        {
            Weapon weapon = Resources.Load<Weapon>(string.Format("Weapon/{0}", Perloader.ins.hero1WeaponChoose));
            SetSkin(weapon.nameWeapon);
        }

        /// <summary>
        /// The same name-to-skin map as the hero in battle; any other name shows the default skin.
        /// </summary>
        public void SetSkin(string nameWeapon)
        {
            switch (nameWeapon)
            {
                case "thunder rapier":
                    skeletonAnimation.skeleton.SetSkin("War_KiemDien");
                    break;
                case "blaze blade":
                    skeletonAnimation.skeleton.SetSkin("War_HoaLanKiem");
                    break;
                case "cyclone egde":
                    skeletonAnimation.skeleton.SetSkin("War_PhongKiem");
                    break;
                case "jade steel":
                    skeletonAnimation.skeleton.SetSkin("War_BichKiem");
                    break;
                case "eclipse sabre":
                    skeletonAnimation.skeleton.SetSkin("War_TinhNhatKiem");
                    break;
                case "emperor sword":
                    skeletonAnimation.skeleton.SetSkin("War_BaVuongKiem");
                    break;
                default:
                    skeletonAnimation.skeleton.SetSkin("War_default");
                    break;
            }
        }
    }
}
