/*
 * Remembers its sprite's colour in Awake and puts it back on ResetColor; instance holds the last
 * one awoken.
 */
using UnityEngine;

public class Background : MonoBehaviour
{
    public static Background instance;

    private SpriteRenderer sRenderer;
    private Color startColor;

    void Awake()
    {
        instance = this;
        sRenderer = GetComponent<SpriteRenderer>();
        startColor = sRenderer.color;
    }

    public void ResetColor()
    {
        sRenderer.color = startColor;
    }
}
