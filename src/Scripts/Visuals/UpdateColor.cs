using UnityEngine;

//Blends the object's sprite from its colour to a new one, then leaves it alone
public class UpdateColor : MonoBehaviour
{
    public float blendTime = 0.5f;

    private SpriteRenderer sRenderer;
    private Color fromColor, toColor;
    private float progress = 1f;

    public void SetNewColor(Color color)
    {
        sRenderer = GetComponent<SpriteRenderer>();
        fromColor = sRenderer.color;
        toColor = color;
        progress = 0f;
    }

    void Update()
    {
        if (progress < 1f)
        {
            progress += Time.deltaTime / blendTime;
            sRenderer.color = Color.Lerp(fromColor, toColor, progress);
        }
    }
}
