/*
 * One buyable pack button: SetPackInfos stores its rewards, cost and currency and fills its
 * labels, and a click starts the matching purchase. Diamond-priced packs go through a payment
 * confirmation and then exchange diamonds for gold locally. Money-priced packs start an in-app
 * purchase whose receipt is sent to GameSparks before the currency is refreshed.
 */
using UnityEngine;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using com.zaltelio.standards;

public class StorePack : MonoBehaviour
{
    #region Variables

    [SerializeField] private UILabel goldRewardLabel;
    [SerializeField] private UILabel diamondRewardLabel;
    [SerializeField] private UILabel costLabel;

    [SerializeField] private bool isPromoPack;

    private Currency _currencyType;

    private string _productID;
    private string _defaultPrice;

    private int _goldReward;
    private int _diamondReward;
    private int _goldPackCost;


    #endregion

    #region MonoBehavior Callbacks
    private void Start()
    {
        // EventDelegate.Set replaces any existing click handlers rather than adding to them.
        EventDelegate.Set(GetComponent<UIButton>().onClick, () =>
        {
            OnClickedPack();
        });
    }
    #endregion

    #region Public Methods
    public void SetPackInfos(int goldReward, int diamondReward, int goldPackCost, Currency currency, string productID = "", string defaultPrice="")
    {
        _goldReward = goldReward;
        _diamondReward = diamondReward;
        _goldPackCost = goldPackCost;
        _currencyType = currency;
        _productID = productID;
        _defaultPrice = defaultPrice;

        // A zero reward leaves its label untouched, keeping whatever it showed before.
        if (goldReward > 0)
        {
            goldRewardLabel.text = goldReward.ToString();
        }

        if (diamondReward > 0)
        {
            diamondRewardLabel.text = diamondReward.ToString();
        }

        costLabel.text = goldPackCost.ToString();
        // For money packs, the store's localized price replaces the numeric cost. When that price
        // reads exactly "0.99 $", the passed default price is shown instead.
        if (currency == Currency.Money && !string.IsNullOrEmpty(_productID))
        {
            costLabel.text = UM_InAppPurchaseManager.GetProductById(_productID).LocalizedPrice;

            if (costLabel.text.Equals("0.99 $"))
            {
                costLabel.text = _defaultPrice;
            }
        }
    }
    #endregion


    #region Private Methods
    private void OnClickedPack()
    {
        if(_currencyType == Currency.Diamond)
        {
            Modals.ShowPaymentConfirmation(_goldPackCost, Currency.Diamond, GoldPurchase);
        }
        else if(_currencyType == Currency.Money)
        {
            // The handler is removed at the start of its own callback, so each click handles one
            // purchase result.
            UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
            UM_InAppPurchaseManager.Client.Purchase(_productID);
        }
    }

    /// <summary>
    /// Passed as the confirmation's callback; it adds the gold reward and deducts the diamond cost.
    /// </summary>
    private void GoldPurchase()
    {
        LocalGameData.CurrencyData.AddGold(_goldReward);
        LocalGameData.CurrencyData.RemoveDiamond(_goldPackCost);
    }

    private void OnPurchaseFlowFinishedAction(UM_PurchaseResult result)
    {
        UM_InAppPurchaseManager.Client.OnPurchaseFinished -= OnPurchaseFlowFinishedAction;

        if (result.isSuccess)
        {
            // The Google signature and original JSON go to GameSparks, and currency is refreshed
            // only when the response has no errors.
            new GooglePlayBuyGoodsRequest()
            .SetSignature(result.Google_PurchaseInfo.Signature)
            .SetSignedData(result.Google_PurchaseInfo.OriginalJson)
            .Send((response) => {
                if (!response.HasErrors)
                {
                    LocalGameData.CurrencyData.Refresh();
                    Debug.Log("Product " + result.product.id + " purchase Success");
                }
                else
                {
                    Debug.Log(response.JSONString);
                }
            });

            // The promo is marked used as soon as the store reports success, without waiting for
            // the server response, and the store modal then hides its promo section.
            if (isPromoPack)
            {
                LocalSaveData.LocalData.IsComboPackAvailable = false;
                Singleton<Modals>.Instance.StorePopupGO.GetComponent<StoreModal>().CheckPromoPack();
            }
        }
        else
        {
            Debug.Log("Product " + result.product.id + " purchase Failed");
        }
    }


    #endregion
}
