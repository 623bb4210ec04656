/*
 * Shows the owned weapons in a two-column scroller and lets the player equip one as the chosen
 * weapon. Each time the object is enabled, Init rebuilds the columns from the owned list when the
 * first hero is selected. If the saved choice is no longer owned, it falls back to the name WP0,
 * and it re-applies that choice while the tutorial flag is 0. SetWeapon, called from the cell
 * views and from Init, checks the player's rank, fills the detail panel, stores the asset name as
 * the chosen weapon and refreshes the idle hero's skin. SetWeaponTutorials does the same for the
 * second owned weapon and then ends the tutorial.
 */
using System;
using BRITEVEX.DB;
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;
using System.Collections.Generic;
using TMPro;
using BRITEVEX.Contans;

namespace BRITEVEX.UI.Upgrade
{
    public class FrameWeapon : MonoBehaviour,IEnhancedScrollerDelegate
    {
        /// <summary>
        /// _data1 holds entries at even positions of the owned list and _data2 those at odd
        /// positions; scroller row n pairs _data1[n] with _data2[n].
        /// </summary>
        private List<Weapon> _data1;
        private List<Weapon> _data2;
        [SerializeField] private Image spriteWeaponUse = null;
        [SerializeField] private TextMeshProUGUI nameText = null;
        [SerializeField] private TextMeshProUGUI line1Text = null;
        [SerializeField] private TextMeshProUGUI levelText = null;
        [SerializeField] private TextMeshProUGUI needToBe = null;
        [SerializeField] private Image imgBackGround = null;
        /// <summary>
        /// Indexed by weapon type minus one, so types start at 1.
        /// </summary>
        [SerializeField] private Sprite[] spriteBackGround = null;
        public EnhancedScroller myScroller;
        public WeaponCellView weaponCellViewPrefabs;
        /// <summary>
        /// Seven sprites are needed: six matched by display name, and element 6 for any other name.
        /// </summary>
        [SerializeField] private Sprite[] weapons = null;

        [SerializeField] private CheckWeaponIdle hero1Idle = null;

        [SerializeField] private TutorialUpgrade tutorial = null;

        /// <summary>
        /// Unity runs Awake before OnEnable, so the lists exist by the time Init clears them.
        /// </summary>
        private void Awake()
        {
            _data1 = new List<Weapon>();
            _data2 = new List<Weapon>();


            myScroller.Delegate = this;
        }
        private void OnEnable()
        {
            
            Init();
        }
        private void OnDisable()
        {
        }
        public void Init()
        {
            myScroller.JumpToDataIndex(0);
            _data1.Clear();
            _data2.Clear();
            // When indexHero is not 0, both columns stay empty and the reload below shows no rows.
            if (Perloader.ins.indexHero == 0)
            {
                for (int i = 0; i < Perloader.ins.listWeaponHero1.Count; i += 2)
                {
                    _data1.Add(LoadWeapon(Perloader.ins.listWeaponHero1[i]));

                }
                for (int i = 1; i < Perloader.ins.listWeaponHero1.Count; i += 2)
                {
                    _data2.Add(LoadWeapon(Perloader.ins.listWeaponHero1[i]));
                }
                Debug.Log(_data1.Count + "data1///" + _data2.Count + "//data2");
                // A saved name missing from the owned list is replaced with WP0 before it is
                // loaded and applied.
                bool isOwned = false;
                string name = Perloader.ins.hero1WeaponChoose;
                for (int i = 0; i < Perloader.ins.listWeaponHero1.Count; i++)
                {
                    if(Perloader.ins.listWeaponHero1[i] == name)
                    {
                        isOwned = true;
                        break;
                    }
                }
                if (!isOwned)
                {
                    Perloader.ins.hero1WeaponChoose = "WP0";
                }
                // Re-applying the saved choice refreshes the detail panel and skin whenever the
                // tutorial flag is 0.
                if (Perloader.ins.tutorialChooseWeapon == 0) SetWeapon(LoadWeapon(Perloader.ins.hero1WeaponChoose), 0);
            }
            myScroller.ReloadData();
        }

        public int GetNumberOfCells(EnhancedScroller scroller)
        {
            return _data1.Count;
        }

        public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
        {
            return 200f;
        }

        public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
        {
            WeaponCellView cellview = scroller.GetCellView(this.weaponCellViewPrefabs) as WeaponCellView;

            if (dataIndex <= _data2.Count - 1)
            {
                cellview.SetData(_data1[dataIndex], _data2[dataIndex], SetWeapon);
            }
            else
            {
                cellview.SetData(_data1[dataIndex], null, SetWeapon);
            }
            return cellview;
        }
        private Weapon LoadWeapon(string nameWeapon)
        {
            return Resources.Load<Weapon>(string.Format("Weapon/{0}", nameWeapon));
        }
        /// <summary>
        /// Rank is compared with Perloader.ins.level. The notice takes the rank name from
        /// CONSTANTS.NameLevel at rank - 1, so rank 1 maps to element 0.
        /// </summary>
        public void SetWeapon(Weapon data, int index)
        {
            if(Perloader.ins.level < data.rank)
            {
                GameManager.ins.notificationDialog.SetText("Need to be rank" + CONSTANTS.NameLevel[data.rank - 1]);
                GameManager.ins.notificationDialog.Show();
                return;
            }
            string name = data.nameWeapon;
            nameText.text = name;
            line1Text.text = data.des;
            levelText.text = "+" + data.level;
            // Type also indexes with a minus one offset, so a weapon of type 2 uses
            // spriteBackGround[1].
            imgBackGround.sprite = spriteBackGround[data.type - 1];
            // The asset name is stored, not the display name, because Init compares it against the
            // owned list and loads it by that name.
            Perloader.ins.hero1WeaponChoose = data.name;
            needToBe.text = CONSTANTS.NameLevel[data.rank - 1];
            switch (name)
            {
                case "thunder rapier":
                    spriteWeaponUse.sprite = weapons[0];
                    break;
                case "blaze blade":
                    spriteWeaponUse.sprite = weapons[1];
                    break;
                case "cyclone egde":
                    spriteWeaponUse.sprite = weapons[2];
                    break;
                case "jade steel":
                    spriteWeaponUse.sprite = weapons[3];
                    break;
                case "eclipse sabre":
                    spriteWeaponUse.sprite = weapons[4];
                    break;
                case "emperor sword":
                    spriteWeaponUse.sprite = weapons[5];
                    break;
                default:
                    spriteWeaponUse.sprite = weapons[6];
                    break;
            }
            // The skin refresh comes last, after hero1WeaponChoose already holds the new name.
            hero1Idle.SetSkin();
        }
        /// <summary>
        /// Equips the weapon at position 1 of the owned list, which Init places in the first row's
        /// second column. It then hides the tutorial and sets the flag to 0, so later Init calls
        /// re-apply the saved choice. If the rank check fails, the tutorial stays open and the flag
        /// is unchanged. At least two owned names are needed.
        /// </summary>
        public void SetWeaponTutorials()
        {
            Weapon weapon = LoadWeapon(Perloader.ins.listWeaponHero1[1]);
            if (Perloader.ins.level < weapon.rank)
            {
                GameManager.ins.notificationDialog.SetText("Need to be rank" + CONSTANTS.NameLevel[weapon.rank - 1]);
                GameManager.ins.notificationDialog.Show();
                return;
            }
            string name = weapon.nameWeapon;
            nameText.text = name;
            line1Text.text = weapon.des;
            levelText.text = "+" + weapon.level;
            imgBackGround.sprite = spriteBackGround[weapon.type - 1];
            Perloader.ins.hero1WeaponChoose = weapon.name;
            needToBe.text = CONSTANTS.NameLevel[weapon.rank - 1];
            switch (name)
            {
                case "thunder rapier":
                    spriteWeaponUse.sprite = weapons[0];
                    break;
                case "blaze blade":
                    spriteWeaponUse.sprite = weapons[1];
                    break;
                case "cyclone egde":
                    spriteWeaponUse.sprite = weapons[2];
                    break;
                case "jade steel":
                    spriteWeaponUse.sprite = weapons[3];
                    break;
                case "eclipse sabre":
                    spriteWeaponUse.sprite = weapons[4];
                    break;
                case "emperor sword":
                    spriteWeaponUse.sprite = weapons[5];
                    break;
                default:
                    spriteWeaponUse.sprite = weapons[6];
                    break;
            }
            tutorial.Hide();
            Perloader.ins.tutorialChooseWeapon = 0;
            hero1Idle.SetSkin();
        }
    }
}
