// Stand-in for the GameSparks SDK's AccountDetailsRequest: reads the player's account.
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    /// <summary>
    /// Asks for the player's id and display name.
    /// </summary>
    public class AccountDetailsRequest : GSTypedRequest<AccountDetailsRequest, AccountDetailsResponse>
    {
        public AccountDetailsRequest()
            : base("AccountDetailsRequest", data => new AccountDetailsResponse(data))
        {
        }
    }
}
