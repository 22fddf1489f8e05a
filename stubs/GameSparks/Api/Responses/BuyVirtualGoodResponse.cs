// Stand-in for the GameSparks SDK's BuyVirtualGoodResponse: the answer to a purchase.
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
    /// <summary>
    /// Tells whether a purchase receipt was accepted and what it bought ("boughtItems").
    /// </summary>
    public class BuyVirtualGoodResponse : GSTypedResponse
    {
        public BuyVirtualGoodResponse(GSData response)
            : base(response)
        {
        }
    }
}
