// Stand-in for Photon Unity Networking's Room: the room this client is in.
/// <summary>The joined room; this client is its only player.</summary>
public class Room
{
    internal Room(string name, RoomOptions options)
    {
        Name = name;
        IsOpen = options.IsOpen;
        IsVisible = options.IsVisible;
        MaxPlayers = options.MaxPlayers;
    }

    public string Name { get; }
    public bool IsOpen { get; set; }
    public bool IsVisible { get; set; }
    public int MaxPlayers { get; set; }
}
