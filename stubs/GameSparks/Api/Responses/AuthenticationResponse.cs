// Stand-in for the GameSparks SDK's AuthenticationResponse: the answer to an authentication request.
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
    /// <summary>
    /// The signed-in player's id, name, token and whether the player was just created.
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

        public string AuthToken
        {
            get { return BaseData.GetString("authToken"); }
        }

        public bool? NewPlayer
        {
            get { return BaseData.GetBoolean("newPlayer"); }
        }
    }
}
