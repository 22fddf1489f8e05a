/// <summary>
/// A card id paired with the cards (or card objects) that share it.
/// </summary>
public class CardGroup<TKey, TList>
{
    public TKey CardID { get; private set; }
    public TList CardsList { get; private set; }

    public CardGroup(TKey cardID, TList cardsList)
    {
        CardID = cardID;
        CardsList = cardsList;
    }
}
