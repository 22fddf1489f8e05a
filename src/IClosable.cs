/// <summary>
/// A popup that can be closed.
/// </summary>
public interface IClosable
{
    void ClosePopup();
}
