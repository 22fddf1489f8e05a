// Stand-in for the GameSparks SDK's ListVirtualGoodsRequest: lists the virtual goods.
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    /// <summary>
    /// Asks for the store's virtual goods.
    /// </summary>
    public class ListVirtualGoodsRequest : GSTypedRequest<ListVirtualGoodsRequest, ListVirtualGoodsResponse>
    {
        public ListVirtualGoodsRequest()
            : base("ListVirtualGoodsRequest", data => new ListVirtualGoodsResponse(data))
        {
        }
    }
}
