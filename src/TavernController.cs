using System;
using UnityEngine;

/// <summary>
/// Tavern team selection: the hero drop spots and the swap event.
/// </summary>
public class TavernController : TavernElement
{
    #region Variables

    [SerializeField] private GameObject[] surfaces;

    public GameObject[] Surfaces { get { return surfaces; } }

    #endregion

    /// <summary>
    /// Raised when the player swaps two heroes.
    /// </summary>
    public event Action onHeroesSwap;
}
