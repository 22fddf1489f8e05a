using UnityEngine;

/// <summary>
/// Action points of a match.
/// </summary>
public class ActionPointsHandler : MonoBehaviour
{
}
