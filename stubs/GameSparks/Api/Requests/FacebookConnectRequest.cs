// Stand-in for the GameSparks SDK's FacebookConnectRequest: signs in with a Facebook token.
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    /// <summary>
    /// Connects the player with a Facebook access token.
    /// </summary>
    public class FacebookConnectRequest : GSTypedRequest<FacebookConnectRequest, AuthenticationResponse>
    {
        public FacebookConnectRequest()
            : base("FacebookConnectRequest", data => new AuthenticationResponse(data))
        {
        }

        public FacebookConnectRequest SetAccessToken(string accessToken)
        {
            return Set("accessToken", accessToken);
        }
    }
}
