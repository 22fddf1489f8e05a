// Stand-in for Stan's Assets Ultimate Mobile's UM_InAppProduct: a product of the store.
/// <summary>A store product; LocalizedPrice is empty (no store gives one here).</summary>
public class UM_InAppProduct
{
    public UM_InAppProduct(string id)
    {
        this.id = id;
        LocalizedPrice = "";
    }

    public string id { get; private set; }
    public string LocalizedPrice { get; private set; }
}
