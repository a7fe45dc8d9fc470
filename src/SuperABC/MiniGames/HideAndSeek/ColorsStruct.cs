using UnityEngine;

/// <summary>
/// A pair of colours: the silhouette's and the one it turns when found.
/// </summary>
public struct ColorsStruct
{
    public Color primaryColor;
    public Color secondaryColor;

    public ColorsStruct(Color primaryColor, Color secondaryColor)
    {
        this.primaryColor = primaryColor;
        this.secondaryColor = secondaryColor;
    }
}
