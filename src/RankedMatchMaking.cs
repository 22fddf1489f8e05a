using UnityEngine;

/// <summary>
/// Ranked opponent search.
/// </summary>
public class RankedMatchMaking : MonoBehaviour
{
    public void FindMatch()
    {
    }

    public void AbortMatchMaking()
    {
    }
}
