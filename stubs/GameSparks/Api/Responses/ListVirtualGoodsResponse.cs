// Stand-in for the GameSparks SDK's ListVirtualGoodsResponse: the virtual goods list.
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
    /// <summary>
    /// The store's goods, read from BaseData "virtualGoods".
    /// </summary>
    public class ListVirtualGoodsResponse : GSTypedResponse
    {
        public ListVirtualGoodsResponse(GSData response)
            : base(response)
        {
        }
    }
}
