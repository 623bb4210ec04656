/*
 * Runs a three-slot weapon merge screen backed by the owned-weapon name list
 * Perloader.ins.listWeaponHero1. That list is split by even and odd position into two columns for
 * a scroller, and each scroller row shows one weapon from each column. Picking a weapon through
 * SetWeapon moves its name from the list into the first free slot and reloads the scroller. Once
 * all three slots hold weapons of the same type and level, a success percent and gold and gem
 * prices are looked up by level, and each pay button is enabled if the balance covers it. Paying
 * calls OnUpgrade, which rolls against the percent and on success loads the next-level weapon into
 * a fourth reward cell; Clear and Close put slotted or rewarded names back into the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using EnhancedUI.EnhancedScroller;
using BRITEVEX.DB;
using Spine.Unity;

namespace BRITEVEX.UI.Upgrade
{
    public class FrameUpgradeWeapon : MonoBehaviour,IEnhancedScrollerDelegate
    {
        [SerializeField] private FrameWeapon frameWeapon = null;
        /// <summary>
        /// _data1 holds the weapons at even positions of the owned list and _data2 those at odd
        /// positions; scroller row n pairs _data1[n] with _data2[n].
        /// </summary>
        private List<Weapon> _data1;
        private List<Weapon> _data2;
        public EnhancedScroller myScroller;
        public WeaponCellView weaponCellViewPrefabs;

        /// <summary>
        /// Elements 0 to 2 are the merge slots, and element 3 is the reward cell used by OnUpgrade
        /// and Clear(3).
        /// </summary>
        [SerializeField] private Image[] cellUpgrade = null;
        [SerializeField] private TextMeshProUGUI[] textLvCellUpgrade = null;
        /// <summary>
        /// Chosen by display name in SetWeapon; element 6 covers any name not listed, so seven
        /// sprites are needed.
        /// </summary>
        [SerializeField] private Sprite[] weapons = null;
        /// <summary>
        /// cellPos marks slot i as filled with 1 and empty with 0, and cellWeapon holds the Weapon
        /// in that slot, in the same order.
        /// </summary>
        private int[] cellPos;
        private Weapon[] cellWeapon;
        /// <summary>
        /// Set only by a successful roll in OnUpgrade, and emptied when Clear(3) or Close returns
        /// it to the owned list.
        /// </summary>
        private Weapon rewardCellWeapon;

        [SerializeField] private Button btnGold = null;
        [SerializeField] private TextMeshProUGUI goldText = null;
        [SerializeField] private Button btnGem = null;
        [SerializeField] private TextMeshProUGUI gemText = null;
        [SerializeField] private Button btnGemAlone = null;
        [SerializeField] private TextMeshProUGUI gemAloneText = null;
        [SerializeField] private TextMeshProUGUI percentText = null;
        [SerializeField] private SkeletonAnimation vfxGrazt = null;
        /// <summary>
        /// Prices and success chance set by the latest SetWeapon that completed a matching set; the
        /// pay handlers and OnUpgrade read them later.
        /// </summary>
        private int gold;
        private int gem;
        private int percent;
        /// <summary>
        /// Builds both columns once, hides every slot image and wires the pay buttons. btnGem and
        /// btnGemAlone share one handler because SetWeapon shows only one of them for a given
        /// level.
        /// </summary>
        private void Awake()
        {
            _data1 = new List<Weapon>();
            _data2 = new List<Weapon>();
            cellPos = new int[3];
            cellWeapon = new Weapon[3];

            // Even indices go to _data1 and odd ones to _data2. With five names, this gives three
            // rows, and the last row has no second weapon.
            for(int i = 0; i < Perloader.ins.listWeaponHero1.Count; i+=2)
            {
                _data1.Add(LoadWeapon(Perloader.ins.listWeaponHero1[i]));
            }
            for (int i = 1; i < Perloader.ins.listWeaponHero1.Count; i += 2)
            {
                _data2.Add(LoadWeapon(Perloader.ins.listWeaponHero1[i]));
            }
            for(int i = 0; i < cellUpgrade.Length; ++i)
            {
                cellUpgrade[i].enabled = false;
            }

            myScroller.Delegate = this;
            btnGem.onClick.AddListener(UseGemUpdate);
            btnGold.onClick.AddListener(UseGoldUpdate);
            btnGemAlone.onClick.AddListener(UseGemUpdate);
            Debug.Log(Perloader.ins.listWeaponHero1.Count + "////////");
            
        }

        /// <summary>
        /// Rebuilds both columns from the current owned list after a name is moved in or out. It
        /// returns early if Awake has not yet created the lists.
        /// </summary>
        private void ReLoad()
        {
            if (_data1 == null) return;
            _data1.Clear();
            _data2.Clear();
            for (int i = 0; i < Perloader.ins.listWeaponHero1.Count; i += 2)
            {
                _data1.Add(LoadWeapon(Perloader.ins.listWeaponHero1[i]));
            }
            for (int i = 1; i < Perloader.ins.listWeaponHero1.Count; i += 2)
            {
                _data2.Add(LoadWeapon(Perloader.ins.listWeaponHero1[i]));
            }
            
            myScroller.ReloadData();
        }

        /// <summary>
        /// One row per even-position weapon; _data1 is never shorter than _data2, so its count sets
        /// the number of rows.
        /// </summary>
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
            
            // With an odd number of names, the last row has no odd partner and gets null. For
            // example, with 5 names row 2 has dataIndex 2, which is greater than _data2.Count - 1
            // = 1.
            if(dataIndex <= _data2.Count - 1)
            {
                cellview.SetData(_data1[dataIndex],_data2[dataIndex],SetWeapon);
            }
            else
            {
                cellview.SetData(_data1[dataIndex],null,SetWeapon);
            }
            return cellview;
        }
        private Weapon LoadWeapon(string nameWeapon)
        {
            return Resources.Load<Weapon>(string.Format("Weapon/{0}", nameWeapon));
        }

        /// <summary>
        /// Level 10 weapons are refused before anything moves. Otherwise the scroller jumps to the
        /// top and the weapon takes the first empty slot. Once every slot is filled, the merge
        /// rules decide which pay buttons show and whether they can be pressed.
        /// </summary>
        public void SetWeapon(Weapon data, int index)
        {
            if (data.level == 10)
            {
                GameManager.ins.notificationDialog.SetText("you just can upgrade to level 10");
                GameManager.ins.notificationDialog.Show();
                return;
            }
            myScroller.JumpToDataIndex(0);
            string name = data.nameWeapon;
            bool isFull = true;
            // Only the first free slot is filled, because of the break. If all three are full,
            // nothing is placed, and the match and price checks below run on the slotted weapons.
            for (int i = 0; i < cellPos.Length; i++)
            {
                if(cellPos[i] == 0)
                {
                    cellUpgrade[i].enabled = true;
                    // The slot label shows the level with a plus sign, for example +3 for a level
                    // 3 weapon.
                    textLvCellUpgrade[i].text = "+" + data.level;
                    switch (name)
                    {
                        case "thunder rapier":
                            cellUpgrade[i].sprite = weapons[0];
                            break;
                        case "blaze blade":
                            cellUpgrade[i].sprite = weapons[1];
                            break;
                        case "cyclone egde":
                            cellUpgrade[i].sprite = weapons[2];
                            break;
                        case "jade steel":
                            cellUpgrade[i].sprite = weapons[3];
                            break;
                        case "eclipse sabre":
                            cellUpgrade[i].sprite = weapons[4];
                            break;
                        case "emperor sword":
                            cellUpgrade[i].sprite = weapons[5];
                            break;
                        default:
                            cellUpgrade[i].sprite = weapons[6];
                            break;
                    }
                    cellPos[i] = 1;
                    cellWeapon[i] = data;
                    // The owned list stores asset names, not display names, so data.name is what
                    // gets removed.
                    Perloader.ins.listWeaponHero1.Remove(data.name);
                    // Reloading right away stops the scroller from offering the copy that was just
                    // slotted.
                    ReLoad();
                    break;
                }
            }

            // isFull is recomputed over every slot after placing the weapon, so it ends true only
            // when every cellPos entry is 1.
            for (int i = 0; i < cellPos.Length; i++)
            {
                if (cellPos[i] == 0)
                {
                    isFull = false;
                }
            }
            bool sameWeapon = true;
            if (isFull)
            {
                // Comparing neighbour pairs, 0 with 1 and then 1 with 2, is enough to prove that
                // all three share type and level.
                for (int i = 0; i < cellWeapon.Length -1 ; i++)
                {
                    if(cellWeapon[i].type != cellWeapon[i+1].type)
                    {
                        sameWeapon = false;
                        break;
                    }
                    if (cellWeapon[i].level != cellWeapon[i + 1].level)
                    {
                        sameWeapon = false;
                        break;
                    }
                }
                // A mismatched set clears the percent and disables every pay button. The weapons
                // stay slotted until Clear or Close returns them.
                if(!sameWeapon)
                {
                    GameManager.ins.notificationDialog.SetText("to upgrade, you need 3 of the same weapon with the same level");
                    GameManager.ins.notificationDialog.Show();
                    percentText.text = string.Empty;
                    btnGold.interactable = false;
                    btnGem.interactable = false;
                    btnGemAlone.interactable = false;
                }
                else
                {
                    // Levels 1 to 4 can be paid with gold or gems; from level 5 up only
                    // btnGemAlone is offered. For example, three level 2 weapons give 90%, 10000
                    // gold or 10 gems.
                    percent = CheckPercent(cellWeapon[0].level);
                    percentText.text = percent + "%";
                    if (cellWeapon[0].level < 5)
                    {
                        btnGold.gameObject.SetActive(true);
                        btnGem.gameObject.SetActive(true);
                        btnGemAlone.gameObject.SetActive(false);
                        int goldNeed = CheckGold(cellWeapon[0].level);
                        int gemUse = CheckGem(cellWeapon[0].level);
                        goldText.text = goldNeed.ToString();
                        gemText.text = gemUse.ToString();
                        gold = goldNeed;
                        gem = gemUse;
                        // A button is enabled only when the current balance covers its price, and
                        // the handlers check the balance again when it is pressed.
                        if (Perloader.ins.Gold >= goldNeed)
                        {
                            btnGold.interactable = true;
                        }
                        else
                        {
                            btnGold.interactable = false;
                        }
                        if (Perloader.ins.Gem >= gemUse)
                        {
                            btnGem.interactable = true;
                        }
                        else
                        {
                            btnGem.interactable = false;
                        }
                    }
                    else
                    {
                        btnGold.gameObject.SetActive(false);
                        btnGem.gameObject.SetActive(false);
                        btnGemAlone.gameObject.SetActive(true);
                        int gemUse = CheckGem(cellWeapon[0].level);
                        gemAloneText.text = gemUse.ToString();
                        gem = gemUse;
                        if (Perloader.ins.Gem >= gemUse)
                        {
                            btnGemAlone.interactable = true;
                        }
                        else
                        {
                            btnGemAlone.interactable = false;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Charges the stored gold price and runs the merge; if the balance no longer covers it,
        /// nothing happens.
        /// </summary>
        public void UseGoldUpdate()
        {
            if(Perloader.ins.Gold >= gold)
            {
                Perloader.ins.Gold -= gold;
                OnUpgrade();
            }
        }
        /// <summary>
        /// The gem counterpart, used by both gem buttons, charges the gem price stored by the last
        /// matching SetWeapon.
        /// </summary>
        public void UseGemUpdate()
        {
            if (Perloader.ins.Gem >= gem)
            {
                Perloader.ins.Gem -= gem;
                OnUpgrade();
            }
        }
        /// <summary>
        /// Empties the three slots, plays the effect animation once on track 0 and then rolls.
        /// Random.Range with integer bounds returns 0 to 99, so 100 always succeeds and 0 never
        /// does; at 70, rolls 0 to 69 succeed.
        /// </summary>
        public void OnUpgrade()
        {
            for (int i = 0; i < cellUpgrade.Length; i++)
            {
                cellUpgrade[i].enabled = false;
            }
            for (int i = 0; i < cellPos.Length; i++)
            {
                cellPos[i] = 0;
                textLvCellUpgrade[i].text = string.Empty;
            }
            vfxGrazt.AnimationState.SetAnimation(0, "animation", false);
            
            

            if (UnityEngine.Random.Range(0, 100) < percent)
            {
                // The reward cell copies the first slot's sprite, which is still set because
                // emptying the slots only disabled their images.
                cellUpgrade[3].sprite = cellUpgrade[0].sprite;
                cellUpgrade[3].enabled = true;
                percentText.text = "Congratulations";
                // The next-level asset is looked up by the weapon's index, then Lv, then the level
                // plus one, so merging level 2 weapons asks for a name ending in Lv3.
                rewardCellWeapon = LoadWeapon(cellWeapon[0].index + "Lv" + (cellWeapon[0].level + 1));
            }
            else
            {
                // On failure there is no reward, and the three inputs are still gone, because
                // their names left the owned list when they were slotted.
                percentText.text = "failure";
                rewardCellWeapon = null;
            }
            for (int i = 0; i < cellWeapon.Length; i++)
            {
                // The inputs are cleared so that Clear and Close return nothing to the owned list.
                cellWeapon[i] = null;
            }
            // The pay buttons stay off until SetWeapon completes a new matching set.
            btnGem.interactable = false;
            btnGold.interactable = false;
            btnGemAlone.interactable = false;
            
        }
        /// <summary>
        /// Success chance falls from 100 at level 1 to 5 at levels 8 and 9; any other level,
        /// including 10, gives 0.
        /// </summary>
        public int CheckPercent(int level)
        {
            int percent = 0;
            switch (level)
            {
                case 1:percent = 100;
                    break;
                case 2:
                    percent = 90;
                    break;
                case 3:
                    percent = 70;
                    break;
                case 4:
                    percent = 50;
                    break;
                case 5:
                    percent = 30;
                    break;
                case 6:
                    percent = 20;
                    break;
                case 7:
                    percent = 10;
                    break;
                case 8:
                    percent = 5;
                    break;
                case 9:
                    percent = 5;
                    break;
                default:
                    break;
            }
            return percent;
        }
        /// <summary>
        /// Gold price for levels 1 to 4 only; other levels return 0, which matches SetWeapon hiding
        /// the gold button from level 5.
        /// </summary>
        public int CheckGold(int level)
        {
            int gold = 0;
            switch (level)
            {
                case 1:
                    gold = 5000;
                    break;
                case 2:
                    gold = 10000;
                    break;
                case 3:
                    gold = 20000;
                    break;
                case 4:
                    gold = 50000;
                    break;
                default:
                    break;
            }
            return gold;
        }
        /// <summary>
        /// Gem price for levels 1 to 9, rising from 5 to 100; other levels return 0.
        /// </summary>
        public int CheckGem(int level)
        {
            int gem = 0;
            switch (level)
            {
                case 1:
                    gem = 5;
                    break;
                case 2:
                    gem = 10;
                    break;
                case 3:
                    gem = 15;
                    break;
                case 4:
                    gem = 20;
                    break;
                case 5:
                    gem = 25;
                    break;
                case 6:
                    gem = 40;
                    break;
                case 7:
                    gem = 60;
                    break;
                case 8:
                    gem = 80;
                    break;
                case 9:
                    gem = 100;
                    break;
                default:
                    break;
            }
            return gem;
        }
        /// <summary>
        /// Returns one cell's weapon to the owned list, with index 0 to 2 for the merge slots and 3
        /// for the reward cell. An empty cell returns after the scroll jump without changing
        /// anything else.
        /// </summary>
        public void Clear(int index)
        {
            myScroller.JumpToDataIndex(0);
            if(index < 3)
            {
                if (cellWeapon[index] == null) return;
                Perloader.ins.listWeaponHero1.Add(cellWeapon[index].name);
                cellWeapon[index] = null;
                cellPos[index] = 0;
                textLvCellUpgrade[index].text = string.Empty;
                // With a slot empty there is nothing to merge until it is filled again.
                btnGold.interactable = false;
                btnGem.interactable = false;
                btnGemAlone.interactable = false;
            }
            else
            {
                // A reward exists only after a successful roll: the weapon the roll loaded.
                if (rewardCellWeapon == null) return;
                Perloader.ins.listWeaponHero1.Add(rewardCellWeapon.name);
                rewardCellWeapon = null;
            }
            // Hides the cell image and rebuilds the columns so the returned weapon appears in the
            // scroller again.
            cellUpgrade[index].enabled = false;
            ReLoad();
        }
        /// <summary>
        /// Puts every slotted weapon and any pending reward back in the owned list, disables the
        /// pay buttons, rebuilds the scroller and hides all cell images. Weapons still sitting in
        /// cells when the screen closes are not lost.
        /// </summary>
        public void Close()
        {
            // This check covers Close being called before Awake has created the arrays; ReLoad has
            // its own guard for the lists.
            if (cellWeapon != null)
            {
                for (int i = 0; i < cellWeapon.Length; i++)
                {
                    if (cellWeapon[i] != null)
                    {
                        Perloader.ins.listWeaponHero1.Add(cellWeapon[i].name);
                        cellWeapon[i] = null;
                        cellPos[i] = 0;
                        textLvCellUpgrade[i].text = string.Empty;
                    }
                }
            }
            if (rewardCellWeapon != null)
            {
                Perloader.ins.listWeaponHero1.Add(rewardCellWeapon.name);
                rewardCellWeapon = null;
            }
            btnGold.interactable = false;
            btnGem.interactable = false;
            btnGemAlone.interactable = false;
            
            ReLoad();

            for (int i = 0; i < cellUpgrade.Length; i++)
            {
                if (cellUpgrade[i].enabled)
                {
                    cellUpgrade[i].enabled = false;
                }
            }
        }
    }
}
