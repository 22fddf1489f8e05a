/// <summary>
/// A card id paired with the cards (or card objects) that share it.
/// </summary>
public class bm<TKey, TList>
{
    public TKey CardID { get; private set; }
    public TList CardsList { get; private set; }

    public bm(TKey cardID, TList cardsList)
    {
        CardID = cardID;
        CardsList = cardsList;
    }
}
