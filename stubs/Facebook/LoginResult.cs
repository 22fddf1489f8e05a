// Stand-in for the Facebook SDK for Unity's LoginResult (Facebook.Unity): a successful login.
namespace Facebook.Unity
{
    /// <summary>A login that gave a token.</summary>
    internal class LoginResult : ILoginResult
    {
        public LoginResult(AccessToken token)
        {
            AccessToken = token;
        }

        public AccessToken AccessToken { get; }
    }
}
