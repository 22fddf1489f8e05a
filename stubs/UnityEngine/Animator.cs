// Stand-in for Unity's Animator (UnityEngine): remembers the state played.
namespace UnityEngine;

/// <summary>An animation state machine that keeps the last state played; it animates nothing.</summary>
public class Animator : Behaviour
{
    public string LastPlayedState { get; private set; }

    public void Play(string stateName) => LastPlayedState = stateName;
}
