// Stand-in for the GameSparks SDK's ListAchievementsResponse: the achievement list.
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
    /// <summary>
    /// The achievements, read from ScriptData "achievements".
    /// </summary>
    public class ListAchievementsResponse : GSTypedResponse
    {
        public ListAchievementsResponse(GSData response)
            : base(response)
        {
        }
    }
}
