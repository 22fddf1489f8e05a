using Game.Backend.DataModels.CharacterData;
using UnityEngine;

/// <summary>
/// Definition of one action card, on each card prefab under Resources/Cards.
/// </summary>
public class CardModel : MonoBehaviour
{
    public int CardID;
    public Rarity rarity;
    public string SpriteName;
    public int apCost;
    public CardAttackType attackType;
    public string cardName;
    public string cardDescription;
    public CardEffectData[] cardEffectDatas;
    public CardTargets cardTarget;
    public AttackType targetAttackType;
}
