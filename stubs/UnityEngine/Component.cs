// Stand-in for Unity's Component (UnityEngine): something attached to a GameObject; forwards the GameObject's lookups.
namespace UnityEngine;

/// <summary>Base of everything attached to a GameObject.</summary>
public class Component : Object
{
    GameObject mGameObject;

    internal void Attach(GameObject go) => mGameObject = go;

    public GameObject gameObject => mGameObject;
    public Transform transform => mGameObject?.transform;

    public string tag
    {
        get { return mGameObject.tag; }
        set { mGameObject.tag = value; }
    }

    public T GetComponent<T>() => mGameObject.GetComponent<T>();
    public T[] GetComponents<T>() => mGameObject.GetComponents<T>();
    public T GetComponentInChildren<T>(bool includeInactive = false) => mGameObject.GetComponentInChildren<T>(includeInactive);
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => mGameObject.GetComponentsInChildren<T>(includeInactive);
    public T GetComponentInParent<T>() => mGameObject.GetComponentInParent<T>();
    public void SendMessage(string methodName) => mGameObject.SendMessage(methodName);
    public void SendMessage(string methodName, object value) => mGameObject.SendMessage(methodName, value);
}
