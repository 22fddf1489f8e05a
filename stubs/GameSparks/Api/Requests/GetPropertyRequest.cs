// Stand-in for the GameSparks SDK's GetPropertyRequest: reads a game property.
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    /// <summary>
    /// Asks for the property with the given short code (e.g. GENERAL_METADATA).
    /// </summary>
    public class GetPropertyRequest : GSTypedRequest<GetPropertyRequest, GetPropertyResponse>
    {
        public GetPropertyRequest()
            : base("GetPropertyRequest", data => new GetPropertyResponse(data))
        {
        }

        public GetPropertyRequest SetPropertyShortCode(string propertyShortCode)
        {
            return Set("propertyShortCode", propertyShortCode);
        }
    }
}
