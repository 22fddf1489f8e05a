// Stand-in for Stan's Assets Ultimate Mobile's UM_PurchaseResult: how a purchase ended.
/// <summary>Outcome of a purchase; Google_PurchaseInfo holds the receipt of a paid one (null otherwise).</summary>
public class UM_PurchaseResult
{
    public UM_PurchaseResult(bool isSuccess, UM_InAppProduct product, GooglePurchaseTemplate purchaseInfo)
    {
        this.isSuccess = isSuccess;
        this.product = product;
        Google_PurchaseInfo = purchaseInfo;
    }

    public bool isSuccess { get; }
    public UM_InAppProduct product { get; }
    public GooglePurchaseTemplate Google_PurchaseInfo { get; }
}
