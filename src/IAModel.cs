using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Computer opponent profile: names, configurations, hero team and hero level.
/// </summary>
public class IAModel : MonoBehaviour
{
    public string[] playerName;
    public IAConfiguration[] configuration;
    public int randomConfiguration;
    public List<Hero> heroTeam = new List<Hero>();
    public int IAHeroLevel;
}
