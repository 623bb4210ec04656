/*
 * Shows one row of an upgrade list holding up to two weapons. Each weapon appears as a background
 * sprite chosen by type, a weapon sprite chosen by name, and a "+level" label. SetData fills the
 * row and stores the weapons and a callback. Pressing either slot's button passes that slot's
 * weapon and the index 0 or 1 to the callback.
 */
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using UnityEngine.UI;
using TMPro;
using BRITEVEX.DB;
namespace BRITEVEX.UI.Upgrade
{
    public class WeaponCellView : EnhancedScrollerCellView
    {
        public delegate void CallBackOnClick(Weapon weapon, int index);
        /// <summary>
        /// Replaced on every SetData call, so a recycled cell view reports clicks to the most
        /// recent caller's callback.
        /// </summary>
        public CallBackOnClick OnClick;
        public Image background1;
        public Image weapon1;
        public Image background2;
        public Image weapon2;
        public TextMeshProUGUI lv1Text;
        public TextMeshProUGUI lv2Text;
        public Button btnData1;
        public Button btnData2;
        public Sprite[] backgrounds;
        public Sprite[] weapons;
        private Weapon wp1;
        private Weapon wp2;
        // Use this for initialization
        void Start()
        {
            btnData1.onClick.AddListener(OnClickButton1);
            btnData2.onClick.AddListener(OnClickButton2);
        }
        /// <summary>
        /// A null first weapon makes the method return at once, and the row keeps its previous
        /// content and callback.
        /// </summary>
        public void SetData(Weapon data, Weapon data2 = null, CallBackOnClick onClick = null)
        {
            if (data == null)
            {
                return;
            }
            lv1Text.text = "+" + data.level;
            // type counts from 1: type 1 uses backgrounds[0] and type 3 uses backgrounds[2]. So
            // type must lie between 1 and the array length.
            background1.sprite = backgrounds[data.type - 1];
            // Names must match these strings exactly. They map to weapons[0] through weapons[5],
            // and any other name falls back to weapons[6], so the array needs at least seven
            // sprites.
            switch (data.nameWeapon)
            {
                case "thunder rapier":
                    {
                        weapon1.sprite = weapons[0];
                    }
                    break;
                case "blaze blade":
                    {
                        weapon1.sprite = weapons[1];
                    }
                    break;
                case "cyclone egde":
                    {
                        weapon1.sprite = weapons[2];
                    }
                    break;
                case "jade steel":
                    {
                        weapon1.sprite = weapons[3];
                    }
                    break;
                case "eclipse sabre":
                    {
                        weapon1.sprite = weapons[4];
                    }
                    break;
                case "emperor sword":
                    {
                        weapon1.sprite = weapons[5];
                    }
                    break;
                default:
                    {
                        weapon1.sprite = weapons[6];
                    }
                    break;
            }
            // The weapons are stored so that the button handlers, registered once in Start, can
            // report whichever weapons this cell currently shows.
            OnClick = onClick;
            wp1 = data;
            wp2 = data2;
            //vu khi bo sung
            if (data2 != null)
            {
                background2.gameObject.SetActive(true);
                lv2Text.text = "+" + data2.level;
                // Uses the same type-to-background and name-to-sprite mapping as the first slot.
                background2.sprite = backgrounds[data2.type - 1];
                switch (data2.nameWeapon)
                {
                    case "thunder rapier":
                        {
                            weapon2.sprite = weapons[0];
                        }
                        break;
                    case "blaze blade":
                        {
                            weapon2.sprite = weapons[1];
                        }
                        break;
                    case "cyclone egde":
                        {
                            weapon2.sprite = weapons[2];
                        }
                        break;
                    case "jade steel":
                        {
                            weapon2.sprite = weapons[3];
                        }
                        break;
                    case "eclipse sabre":
                        {
                            weapon2.sprite = weapons[4];
                        }
                        break;
                    case "emperor sword":
                        {
                            weapon2.sprite = weapons[5];
                        }
                        break;
                    default:
                        {
                            weapon2.sprite = weapons[6];
                        }
                        break;
                }
            }
            else
            {
                // Only the second background object is hidden. The second slot's sprite and level
                // text keep whatever values they had before.
                background2.gameObject.SetActive(false);
            }
        }
        private void OnClickButton1()
        {
            OnClick(wp1, 0);
        }
        private void OnClickButton2()
        {
            // Index 1 tells the callback the click came from the second slot. wp2 is null when the
            // row holds only one weapon.
            OnClick(wp2, 1);
        }
    }
}
