// Stand-in for the GameSparks SDK's ChangeUserDetailsRequest: changes the player's details.
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    /// <summary>
    /// Sets the player's display name.
    /// </summary>
    public class ChangeUserDetailsRequest : GSTypedRequest<ChangeUserDetailsRequest, ChangeUserDetailsResponse>
    {
        public ChangeUserDetailsRequest()
            : base("ChangeUserDetailsRequest", data => new ChangeUserDetailsResponse(data))
        {
        }

        public ChangeUserDetailsRequest SetDisplayName(string displayName)
        {
            return Set("displayName", displayName);
        }
    }
}
