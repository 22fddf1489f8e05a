// Stand-in for the GameSparks SDK's GooglePlayBuyGoodsRequest: hands a Google Play receipt to the server.
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    /// <summary>
    /// Sends a paid Google Play purchase (signed receipt and its signature) to be credited.
    /// </summary>
    public class GooglePlayBuyGoodsRequest : GSTypedRequest<GooglePlayBuyGoodsRequest, BuyVirtualGoodResponse>
    {
        public GooglePlayBuyGoodsRequest()
            : base("GooglePlayBuyGoodsRequest", data => new BuyVirtualGoodResponse(data))
        {
        }

        public GooglePlayBuyGoodsRequest SetSignature(string signature)
        {
            return Set("signature", signature);
        }

        public GooglePlayBuyGoodsRequest SetSignedData(string signedData)
        {
            return Set("signedData", signedData);
        }
    }
}
