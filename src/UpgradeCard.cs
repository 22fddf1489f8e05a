using System;
using UnityEngine;

/// <summary>
/// Row of the blacksmith card list.
/// </summary>
public class UpgradeCard : MonoBehaviour
{
    /// <summary>
    /// Called with card id, current level and whether the price is in diamonds.
    /// </summary>
    public Action<int, int, bool> onClickedCard;

    public void SetInfos(CardModel card)
    {
    }
}
