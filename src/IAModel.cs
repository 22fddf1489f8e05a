using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Computer opponent profile: names, configurations, hero team and hero level. On the AI prefab,
/// beside its GuildPlayer, which it sets up as the AI and seats at the table.
/// </summary>
public class IAModel : MonoBehaviour
{
    #region Variables

    public string[] playerName;
    public IAConfiguration[] configuration;
    public int randomConfiguration;
    public List<Hero> heroTeam = new List<Hero>();
    public int IAHeroLevel;

    #endregion

    #region Unity Methods

    // Start, so the GuildPlayer has found the table in its Awake.
    private void Start()
    {
        randomConfiguration = Random.Range(0, configuration.Length);

        GuildPlayer player = GetComponent<GuildPlayer>();
        player.SetupAsIA(this);
        player.OnlinePlayerAllocation();
    }

    #endregion
}
