using UnityEngine;

/// <summary>
/// Hand and deck of a match.
/// </summary>
public class DeckManager : MonoBehaviour
{
}
