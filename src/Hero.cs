using System;
using UnityEngine;

/// <summary>
/// Team entry holding a hero id.
/// </summary>
[Serializable]
public class Hero
{
    [SerializeField]
    private int heroID;

    public int HeroID
    {
        get { return heroID; }
        set { heroID = value; }
    }
}
