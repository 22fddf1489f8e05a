// Stand-in for the Facebook SDK for Unity's ILoginResult (Facebook.Unity): the answer to a login.
namespace Facebook.Unity
{
    /// <summary>Result of FB.LogInWithReadPermissions.</summary>
    public interface ILoginResult
    {
        AccessToken AccessToken { get; }
    }
}
