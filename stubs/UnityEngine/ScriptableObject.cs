// Stand-in for Unity's ScriptableObject (UnityEngine): a data asset created with CreateInstance.
namespace UnityEngine;

/// <summary>A data asset; CreateInstance makes one with its field initializers run.</summary>
public class ScriptableObject : Object
{
    public static T CreateInstance<T>() where T : ScriptableObject => (T)System.Activator.CreateInstance(typeof(T), true);
}
