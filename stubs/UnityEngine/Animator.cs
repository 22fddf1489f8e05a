// Stand-in for Unity's Animator (UnityEngine): remembers the state played and the parameters set.
using System.Collections.Generic;

namespace UnityEngine;

/// <summary>An animation state machine that keeps the last state played and its parameters; it animates nothing.</summary>
public class Animator : Behaviour
{
    public float speed { get; set; } = 1f;
    public string LastPlayedState { get; private set; }

    /// <summary>Values given by SetBool and SetFloat, by name.</summary>
    public Dictionary<string, object> Parameters { get; } = new Dictionary<string, object>();

    public void Play(string stateName) => LastPlayedState = stateName;
    public void Play(string stateName, int layer) => LastPlayedState = stateName;
    public void SetBool(string name, bool value) => Parameters[name] = value;
    public void SetFloat(string name, float value) => Parameters[name] = value;
}
