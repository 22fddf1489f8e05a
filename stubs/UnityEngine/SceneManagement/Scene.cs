// Stand-in for Unity's Scene (UnityEngine.SceneManagement): a handle on a loaded scene.
using System;

namespace UnityEngine.SceneManagement;

/// <summary>A loaded scene; the default value is not valid (name "").</summary>
public struct Scene : IEquatable<Scene>
{
    readonly string mName;
    readonly int mHandle;

    internal Scene(string name, int handle)
    {
        mName = name;
        mHandle = handle;
    }

    public string name => mName ?? "";

    public static bool operator ==(Scene lhs, Scene rhs) => lhs.mHandle == rhs.mHandle;
    public static bool operator !=(Scene lhs, Scene rhs) => lhs.mHandle != rhs.mHandle;

    public bool Equals(Scene other) => mHandle == other.mHandle;
    public override bool Equals(object other) => other is Scene s && Equals(s);
    public override int GetHashCode() => mHandle;
}
