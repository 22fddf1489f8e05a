// Stand-in for the GameSparks SDK's ChangeUserDetailsResponse: the answer to a ChangeUserDetailsRequest.
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
    /// <summary>
    /// Tells whether the new details were accepted.
    /// </summary>
    public class ChangeUserDetailsResponse : GSTypedResponse
    {
        public ChangeUserDetailsResponse(GSData response)
            : base(response)
        {
        }
    }
}
