// Stand-in for the Facebook SDK for Unity's AccessToken (Facebook.Unity): the logged-in user's token.
namespace Facebook.Unity
{
    /// <summary>A user's access token; CurrentAccessToken is set by login.</summary>
    public class AccessToken
    {
        public AccessToken(string tokenString, string userId)
        {
            TokenString = tokenString;
            UserId = userId;
        }

        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; }
        public string UserId { get; }
    }
}
