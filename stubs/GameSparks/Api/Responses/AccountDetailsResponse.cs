// Stand-in for the GameSparks SDK's AccountDetailsResponse: the player's account.
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
    /// <summary>
    /// The player's id and display name.
    /// </summary>
    public class AccountDetailsResponse : GSTypedResponse
    {
        public AccountDetailsResponse(GSData response)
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
