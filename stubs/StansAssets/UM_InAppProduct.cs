// Stand-in for Stan's Assets Ultimate Mobile's UM_InAppProduct: a product of the store.
/// <summary>A store product; LocalizedPrice is empty until the store (a test) gives one.</summary>
public class UM_InAppProduct
{
    public UM_InAppProduct(string id)
    {
        this.id = id;
        LocalizedPrice = "";
    }

    public string id { get; private set; }
    public string LocalizedPrice { get; internal set; }
}
