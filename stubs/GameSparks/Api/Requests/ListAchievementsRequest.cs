// Stand-in for the GameSparks SDK's ListAchievementsRequest: lists the game's achievements.
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    /// <summary>
    /// Asks for the achievement list with the player's earned flags.
    /// </summary>
    public class ListAchievementsRequest : GSTypedRequest<ListAchievementsRequest, ListAchievementsResponse>
    {
        public ListAchievementsRequest()
            : base("ListAchievementsRequest", data => new ListAchievementsResponse(data))
        {
        }
    }
}
