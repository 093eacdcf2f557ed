// Stand-in for the iTween animation library: only the MoveAdd tween that MoveTile.Fall calls.
using UnityEngine;

public enum EaseType { easeInCubic }

public class iTween : MonoBehaviour
{
    public Vector3 amount;
    public float time, delay;
    private float elapsed;
    private Vector3 start;

    void Start()
    {
        start = transform.position;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < delay)
        {
            return;
        }
        float t = elapsed - delay < time ? (elapsed - delay) / time : 1f;
        transform.position = start + amount * (t * t * t);
        if (t >= 1f)
        {
            Destroy(this);
        }
    }
}

public static class iTweenExtensions
{
    //After delay, moves the object by amount over time seconds along the ease, then removes itself
    public static void MoveAdd(GameObject target, Vector3 amount, float time, float delay, EaseType easeType)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.amount = amount;
        tween.time = time;
        tween.delay = delay;
    }
}
