/*
 * Passes store purchases of the two investment packs to the scene's shop. BuyInvestment picks the
 * product id by flag and gives OnPurchase to Store.Buy as its callback; one instance is kept
 * across scenes through ins.
 */
using BRITEVEX.UI.Shop;
using UnityEngine;
using UnityEngine.Purchasing;

namespace BRITEVEX.UI.IAP
{
    /// <summary>
    /// Buys the investment packs from the store, kept across scenes. Only a paid purchase grants
    /// the pack; an unpaid one shows a notice.
    /// </summary>
    public class IAPManager : MonoBehaviour
    {
        public static IAPManager ins;
        [SerializeField] private string investment1Id = "investment1";
        [SerializeField] private string investment2Id = "investment2";

        private void Awake()
        {
            if (ins == null)
            {
                ins = this;
                DontDestroyOnLoad(gameObject);
            }
            else
                Destroy(gameObject);
        }

        public void BuyInvestment(bool isInvestment1)
        {
            Store.Buy(isInvestment1 ? investment1Id : investment2Id, OnPurchase);
        }

        private void OnPurchase(string productId, bool isPaid)
        {
            if (!isPaid)
            {
                // Uses the menu's GameManager, which must exist when an unpaid result comes back.
                GameManager.ins.notificationDialog.SetText("The purchase was not completed");
                GameManager.ins.notificationDialog.Show();
                return;
            }
            // Finds only an active InvestmentShop; any id other than investment1Id grants pack 2.
            InvestmentShop investmentShop = FindObjectOfType<InvestmentShop>();
            if (productId == investment1Id)
                investmentShop.DoneBuyInvestment1();
            else
                investmentShop.DoneBuyInvestment2();
        }
    }
}
