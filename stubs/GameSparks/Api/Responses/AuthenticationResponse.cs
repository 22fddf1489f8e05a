// Stand-in for the GameSparks SDK's AuthenticationResponse: the answer to an authentication request.
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
    /// <summary>
    /// The signed-in player's id and name.
    /// </summary>
    public class AuthenticationResponse : GSTypedResponse
    {
        public AuthenticationResponse(GSData response)
            : base(response)
        {
        }

        public string UserId
        {
            get { return BaseData.GetString("userId"); }
        }

        public string DisplayName
        {
            get { return BaseData.GetString("displayName"); }
        }
    }
}
