// Stand-in for Unity's ILocalUser (UnityEngine.SocialPlatforms): the signed-in player of the game platform.
using System;

namespace UnityEngine.SocialPlatforms;

/// <summary>The local player: signs in.</summary>
public interface ILocalUser
{
    void Authenticate(Action<bool> callback);
    bool authenticated { get; }
}
