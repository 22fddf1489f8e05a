// Stand-in for Stan's Assets Android Native's GooglePurchaseTemplate: a Google Play purchase receipt.
/// <summary>A Google Play receipt: the signed purchase JSON and its signature.</summary>
public class GooglePurchaseTemplate
{
    public string OriginalJson;
    public string Signature;
}
