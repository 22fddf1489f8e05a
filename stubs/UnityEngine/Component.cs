// Stand-in for Unity's Component (UnityEngine): something attached to a GameObject; forwards the GameObject's lookups.
using System;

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

    public bool CompareTag(string tag) => mGameObject.tag == tag;
    public T GetComponent<T>() => mGameObject.GetComponent<T>();
    public Component GetComponent(Type type) => mGameObject.GetComponent(type);
    public T[] GetComponents<T>() => mGameObject.GetComponents<T>();
    public T GetComponentInChildren<T>(bool includeInactive = false) => mGameObject.GetComponentInChildren<T>(includeInactive);
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => mGameObject.GetComponentsInChildren<T>(includeInactive);
    public T GetComponentInParent<T>() => mGameObject.GetComponentInParent<T>();
    public void SendMessage(string methodName) => mGameObject.SendMessage(methodName);
    public void SendMessage(string methodName, object value) => mGameObject.SendMessage(methodName, value);
    public void SendMessage(string methodName, SendMessageOptions options) => mGameObject.SendMessage(methodName, options);
    public void SendMessage(string methodName, object value, SendMessageOptions options) => mGameObject.SendMessage(methodName, value, options);
    public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = 0) => mGameObject.BroadcastMessage(methodName, parameter, options);
}
