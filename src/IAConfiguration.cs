using System;

/// <summary>
/// One computer opponent configuration.
/// </summary>
[Serializable]
public class IAConfiguration
{
    public Faction faction;
}
