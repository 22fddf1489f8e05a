using System;

/// <summary>
/// A hero's resistance to one modifier; reduction is the damage factor (0.75 = 25% resistance).
/// </summary>
[Serializable]
public class Resistence
{
    public Modifier attackModifier;
    public float reduction = 1f;
}
