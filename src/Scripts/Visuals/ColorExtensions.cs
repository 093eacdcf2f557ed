using UnityEngine;

public static class ColorExtensions
{
    //Brightens r, g and b by amount, keeps alpha
    public static Color ModifyBrightness(this Color color, float amount)
    {
        return new Color(color.r + amount, color.g + amount, color.b + amount, color.a);
    }
}
