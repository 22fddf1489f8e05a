// Stand-in for Photon Unity Networking's TypedLobby: the lobby a room is listed in.
/// <summary>A named lobby; Default is the one every client joins.</summary>
public class TypedLobby
{
    private static readonly TypedLobby defaultLobby = new TypedLobby();

    public static TypedLobby Default => defaultLobby;
}
