// Stand-in for the GameSparks SDK's GetPropertyResponse: the answer to a GetPropertyRequest.
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
    /// <summary>
    /// Carries the asked property's value.
    /// </summary>
    public class GetPropertyResponse : GSTypedResponse
    {
        public GetPropertyResponse(GSData response)
            : base(response)
        {
        }

        public GSData Property
        {
            get { return BaseData.GetGSData("property"); }
        }
    }
}
