using UnityEngine;

public class Decoration : MonoBehaviour
{
    //Tints the decoration's sprite with the tile's colour
    public void UpdateColor(Color color)
    {
        GetComponent<SpriteRenderer>().color = color;
    }
}
