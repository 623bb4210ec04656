/*
 * Opens a reward chest. Show picks an animator layer for the chest tier and rolls a weapon name
 * from that tier's odds. It then loads the matching Weapon asset from Resources, adds the name to
 * Perloader.ins.listWeaponHero1 and sets the Open trigger after 1.5 seconds. Open activates the
 * Spine weapon with the skin for the loaded weapon, so it relies on Show having set weapon first.
 * Names are a base code plus "Lv" and a level digit, for example "WP2Lv3".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BRITEVEX.DB;
using Spine.Unity;
namespace BRITEVEX.Battle
{
    public class ChestWeaponScript : MonoBehaviour
    {
        [SerializeField]
        private AudioSource audioSource;
        [SerializeField]
        private Animator anim;
        [SerializeField]
        private SkeletonAnimation skeWeapon;
        /// <summary>
        /// Holds the tier passed to Show and selects the odds table in GetWeapon; any value other
        /// than 1 or 2 uses the third table.
        /// </summary>
        private int numberChest;
        private Weapon weapon;

        public void Show(int index)
        {
            audioSource.Play();
            // Tiers 1 and 2 use layers 1 and 2, and every other index uses layer 3; weights are
            // only ever raised here, never lowered.
            if (index == 1)
            {
                anim.SetLayerWeight(1, 1f);
            }
            else if (index == 2)
            {
                anim.SetLayerWeight(2, 1f);
            }
            else
            {
                anim.SetLayerWeight(3, 1f);
            }
            // Must be set before GetWeapon, which reads it.
            numberChest = index;
            var nameWeapon = GetWeapon();
            weapon = LoadWeapon(nameWeapon);
            Perloader.ins.listWeaponHero1.Add(nameWeapon);
            StartCoroutine(OnOpen());
        }
        IEnumerator OnOpen()
        {
            // The trailing yield only ends the coroutine one frame after the trigger.
            yield return new WaitForSeconds(1.5f);
            anim.SetTrigger("Open");
            yield return null;
        }
        public void Open()
        {
            skeWeapon.gameObject.SetActive(true);
            // Uses the asset's nameWeapon field, not the rolled code, to choose the skin.
            SetSkin(weapon.nameWeapon);
            skeWeapon.AnimationState.SetAnimation(0, "animation", false);
        }
        private void SetSkin(string nameWeapon)
        {
            // Any name not listed, including null, falls to the default skin.
            switch (nameWeapon)
            {
                case "thunder rapier":
                    skeWeapon.skeleton.SetSkin("KiemDien");
                    break;
                case "blaze blade":
                    skeWeapon.skeleton.SetSkin("HoaLanKiem");
                    break;
                case "cyclone egde":
                    skeWeapon.skeleton.SetSkin("PhongKiem");
                    break;
                case "jade steel":
                    skeWeapon.skeleton.SetSkin("BichKiem");
                    break;
                case "eclipse sabre":
                    skeWeapon.skeleton.SetSkin("TinhNhatKiem");
                    break;
                case "emperor sword":
                    skeWeapon.skeleton.SetSkin("BaVuongKiem");
                    break;
                default:
                    skeWeapon.skeleton.SetSkin("default");
                    break;
            }
        }
        private string GetWeapon()
        {
            // One integer roll from 0 to 99 feeds whichever level ladder runs, so each threshold
            // reads as a percentage, for example < 5 covers 5 of 100 values.
            var rateUpgrade = UnityEngine.Random.Range(0, 100);
            float rateImportance;
            string nameGet = string.Empty;
            var level = "Lv";
            if (numberChest == 1)
            {
                // The integer Range excludes its max, so this is 0 or 1, a coin flip between WP1.1
                // and WP1.2.
                rateImportance = UnityEngine.Random.Range(0,2);
                if (rateImportance == 0)
                {
                    nameGet = "WP1.1";
                }
                else
                {
                    nameGet = "WP1.2";
                }
                // Tier 1 levels: 3 for rolls 0–4 (5%), 2 for 5–29 (25%) and 1 otherwise (70%).
                if (rateUpgrade < 5)
                {
                    level += "3";
                }
                else if (rateUpgrade < 30)
                {
                    level += "2";
                }
                else
                {
                    level += "1";
                }
            }
            else if (numberChest == 2)
            {
                // Tier 2: a roll of 0 (1%) gives WP3, 1–19 (19%) gives WP2 and 20–99 (80%) gives
                // WP1.
                rateImportance = UnityEngine.Random.Range(0, 100);
                if (rateImportance < 1)
                {
                    if (UnityEngine.Random.Range(0, 2) == 0)
                    {
                        nameGet = "WP3.1";
                    }
                    else
                    {
                        nameGet = "WP3.2";
                    }
                    // Appending the int 1 yields "1", so WP3 from this tier is always level 1, for
                    // example "WP3.2Lv1".
                    level += 1;
                }
                else if (rateImportance < 20)
                {
                    nameGet = "WP2";
                    // Levels here: 3 at 5%, 2 at 10% and 1 at 85%.
                    if (rateUpgrade < 5)
                    {
                        level += "3";
                    }
                    else if (rateUpgrade < 15)
                    {
                        level += "2";
                    }
                    else
                    {
                        level += "1";
                    }
                }
                else
                {
                    if (UnityEngine.Random.Range(0, 2) == 0)
                    {
                        nameGet = "WP1.1";
                    }
                    else
                    {
                        nameGet = "WP1.2";
                    }
                    // Levels here: 4 at 10%, 3 at 20%, 2 at 30% and 1 at 40%.
                    if (rateUpgrade < 10)
                    {
                        level += "4";
                    }
                    else if (rateUpgrade < 30)
                    {
                        level += "3";
                    }
                    else if (rateUpgrade < 60)
                    {
                        level += "2";
                    }
                    else
                    {
                        level += "1";
                    }
                }
            }
            else
            {
                rateImportance = UnityEngine.Random.Range(0, 100);
                // The roll is a whole number, so < 0.01f holds only for 0 and WP4 comes 1 time in
                // 100. Rolls 1–4 (4%) give WP3, 5–29 (25%) give WP2 and 30–99 (70%) give WP1.
                if (rateImportance < 0.01f)
                {
                    nameGet = "WP4";
                    // WP4 is always "WP4Lv1".
                    level += 1;
                }
                else if (rateImportance < 5)
                {
                    if (UnityEngine.Random.Range(0, 2) == 0)
                    {
                        nameGet = "WP3.1";
                    }
                    else
                    {
                        nameGet = "WP3.2";
                    }
                    // WP3 levels: 3 at 5%, 2 at 25%, and 1 otherwise.
                    if (rateUpgrade < 5)
                    {
                        level += "3";
                    }
                    else if (rateUpgrade < 30)
                    {
                        level += "2";
                    }
                    else
                    {
                        level += "1";
                    }

                }
                else if (rateImportance < 30)
                {
                    nameGet = "WP2";
                    // Levels here: 5 at 2%, 4 at 15%, 3 at 30%, 2 at 35% and 1 at 18%.
                    if (rateUpgrade < 2)
                    {
                        level += "5";
                    }
                    else if (rateUpgrade < 17)
                    {
                        level += "4";
                    }
                    else if (rateUpgrade < 47)
                    {
                        level += "3";
                    }
                    else if (rateUpgrade < 82)
                    {
                        level += "2";
                    }
                    else
                    {
                        level += "1";
                    }
                }
                else
                {
                    if (UnityEngine.Random.Range(0, 2) == 0)
                    {
                        nameGet = "WP1.1";
                    }
                    else
                    {
                        nameGet = "WP1.2";
                    }
                    // Levels here: 5 at 5%, 4 at 20%, 3 at 30%, 2 at 30% and 1 at 15%.
                    if (rateUpgrade <5)
                    {
                        level += "5";
                    }
                    else if (rateUpgrade < 25)
                    {
                        level += "4";
                    }
                    else if (rateUpgrade < 55)
                    {
                        level += "3";
                    }
                    else if (rateUpgrade < 85)
                    {
                        level += "2";
                    }
                    else
                    {
                        level += "1";
                    }
                }
            }
            // For example, tier 1 with a type roll of 1 and a level roll of 12 returns "WP1.2Lv2".
            return nameGet + level;
        }
        private Weapon LoadWeapon(string nameWeapon)
        {
            // Resources.Load returns null when no asset exists at "Weapon/<name>".
            return Resources.Load<Weapon>(string.Format("Weapon/{0}", nameWeapon));
        }
    }
}
