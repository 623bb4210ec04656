/*
 * Sells card packs for gems in six tiers and keeps each tier's button enabled only while the gem
 * balance covers its price. Init runs on enable and on every OnGemChanged event. OnBuy checks the
 * balance again before charging, so a disabled button is not the only guard.
 */
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;
using TMPro;
namespace BRITEVEX.UI.Shop
{
    public class TourShop : MonoBehaviour
    {
        [SerializeField] private Button btnTour1;
        [SerializeField] private Button btnTour2;
        [SerializeField] private Button btnTour3;
        [SerializeField] private Button btnTour4;
        [SerializeField] private Button btnTour5;
        [SerializeField] private Button btnTour6;
        /// <summary>
        /// Adding the listener here and removing it in OnDisable keeps Init registered once,
        /// however often the panel is switched on and off.
        /// </summary>
        private void OnEnable()
        {
            Init();
            Perloader.ins.OnGemChanged.AddListener(Init);
        }
        private void OnDisable()
        {
            Perloader.ins.OnGemChanged.RemoveListener(Init);
        }
        /// <summary>
        /// Tier prices are 10, 15, 30, 50, 100 and 250 gems. Each check sits inside the next higher
        /// one, so once the balance reaches a price, every cheaper tier stays enabled. With 40
        /// gems, tiers 6, 5 and 4 are disabled and the chain stops at the 30 check, which leaves
        /// tiers 1 to 3 enabled.
        /// </summary>
        private void Init()
        {
            // All buttons are reset first because Init runs again whenever the gem count changes,
            // and it must re-enable tiers that have become affordable.
            btnTour1.interactable = true;
            btnTour2.interactable = true;
            btnTour3.interactable = true;
            btnTour4.interactable = true;
            btnTour5.interactable = true;
            btnTour6.interactable = true;
            if (Perloader.ins.Gem < 250)
            {
                btnTour6.interactable = false;
                if (Perloader.ins.Gem < 100)
                {
                    btnTour5.interactable = false;
                    if (Perloader.ins.Gem < 50)
                    {
                        btnTour4.interactable = false;
                        if (Perloader.ins.Gem < 30)
                        {
                            btnTour3.interactable = false;
                            if (Perloader.ins.Gem < 15)
                            {
                                btnTour2.interactable = false;
                                if (Perloader.ins.Gem < 10)
                                {
                                    btnTour1.interactable = false;
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// number is the tier, from 1 to 6. Any other value, or a balance below the price, changes
        /// nothing. Larger packs give more cards per gem: 10 gems buy 1 card, while 250 gems buy
        /// 75.
        /// </summary>
        public void OnBuy(int number)
        {
            switch (number)
            {
                case 1:
                    if (Perloader.ins.Gem >= 10)
                    {
                        Perloader.ins.Gem -= 10;
                        Perloader.ins.Card++;
                    }
                    break;
                case 2:
                    if (Perloader.ins.Gem >= 15)
                    {
                        Perloader.ins.Gem -= 15;
                        Perloader.ins.Card += 2;
                    }
                    break;
                case 3:
                    if (Perloader.ins.Gem >= 30)
                    {
                        Perloader.ins.Gem -= 30;
                        Perloader.ins.Card += 5;
                    }
                    break;
                case 4:
                    if (Perloader.ins.Gem >= 50)
                    {
                        Perloader.ins.Gem -= 50;
                        Perloader.ins.Card += 10;
                    }
                    break;
                case 5:
                    if (Perloader.ins.Gem >= 100)
                    {
                        Perloader.ins.Gem -= 100;
                        Perloader.ins.Card += 25;
                    }
                    break;
                case 6:
                    if(Perloader.ins.Gem >=250)
                {
                    Perloader.ins.Gem -= 250;
                    Perloader.ins.Card += 75;
                }
                    break;
            }
        }
    }
}
