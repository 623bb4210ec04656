/*
 * Lets the player flip between two investment offers, buy the one on screen, and record a finished
 * purchase. OnBtn toggles isInves1, which picks the sprite, the price text and the flag that OnBuy
 * passes to the purchase call. DoneBuyInvestment1 or DoneBuyInvestment2 then store the plan type,
 * its expiry time and a gem bonus.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
namespace BRITEVEX.UI.Shop
{
    public class InvestmentShop : MonoBehaviour
    {
        [SerializeField] private Button btnNext;
        [SerializeField] private Button btnBack;
        [SerializeField] private Sprite[] sprites;
        [SerializeField] private Image imgInvestment;
        [SerializeField] private Button btnbuy;
        [SerializeField] private TextMeshProUGUI moneyText;
        /// <summary>
        /// True selects the first offer (sprites[0], 1.99$). It starts true, so OnBuy buys the
        /// first offer until a button is pressed.
        /// </summary>
        private bool isInves1 = true;
        // Use this for initialization
        void Start()
        {
            // Next and Back share one toggle, since there are only two offers to flip between.
            btnBack.onClick.AddListener(OnBtn);
            btnNext.onClick.AddListener(OnBtn);
            btnbuy.onClick.AddListener(OnBuy);
        }
        private void OnEnable()
        {
            // A type above zero means an investment is already held, so the buy button is hidden.
            if (Perloader.ins.InvestmentType > 0)
            {
                btnbuy.gameObject.SetActive(false);
            }
            else
            {
                btnBack.gameObject.SetActive(true);
            }
        }
        private void OnBtn()
        {
            isInves1 = !isInves1;
            if (isInves1)
            {
                imgInvestment.sprite = sprites[0];
                moneyText.text = "1.99$";
            }
            else
            {
                imgInvestment.sprite = sprites[1];
                moneyText.text = "2.99$";
            }
        }
        private void OnBuy()
        {
            if (isInves1)
            {
                IAP.IAPManager.ins.BuyInvestment(true);

            }
            else
            {
                IAP.IAPManager.ins.BuyInvestment(false);
            }
        }
        public void DoneBuyInvestment1()
        {
            Perloader.ins.InvestmentType = 1;
            btnbuy.interactable = false;
            // The expiry is now plus 168 hours, which is seven days. It is stored as text through
            // DateTime.ToString, so its format follows the current culture.
            DateTime futureDate = DateTime.Now;
            DateTime futureDatePlus = futureDate.AddHours(168);
            Perloader.ins.TimeLeftInvestment = futureDatePlus.ToString();
            Perloader.ins.Gem += 100;

        }
        public void DoneBuyInvestment2()
        {
            Perloader.ins.InvestmentType = 2;
            btnbuy.interactable = false;
            DateTime futureDate = DateTime.Now;
            // 720 hours is thirty days, and this plan grants 140 gems instead of 100.
            DateTime futureDatePlus = futureDate.AddHours(720);
            Perloader.ins.TimeLeftInvestment = futureDatePlus.ToString();
            Perloader.ins.Gem += 140;
        }
    }

}
