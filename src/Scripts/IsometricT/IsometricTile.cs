/*
 * Places each tile in the world from its isometric grid coordinate every frame and sets its
 * sorting order. Tiles with a larger x - y, and tiles on higher levels, draw on top. Subclasses
 * hook in through TileStart, TileUpdate and TileOnDestroy instead of Unity's own messages.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class IsometricTile : MonoBehaviour
{
    public Vector2 isometricTransform;
    public int height;
    public float projectionDepth;

    [Space(10f)]
    public static float tileWidthRatio = 2;
    public static float tileHeightRatio = 1.68f;
    public static float spacing = 37.5f;
    private static int sortingLayerOffsetPerLevel = 100;
    private static float isoScale = 100;

    private SpriteRenderer renderer;

    void Start()
    {
        TileStart();
    }

    void Update()
    {
        TileUpdate();
    }

    public static Vector3 IsoToWorldCoordinate(Vector2 iso, float z)
    {
        // Example: iso (1, 0) scales to (0.01, 0), giving world x = 0.01 * 2 * 37.5 = 0.75 and y =
        // -0.01 * 1.68 * 37.5 / 2 = -0.315.
        Vector2 adjustedIso = iso / isoScale;


        return new Vector3()
        {
            x = (adjustedIso.x + adjustedIso.y) * tileWidthRatio * spacing,
            y = (adjustedIso.y - adjustedIso.x) * tileHeightRatio * spacing / 2f,
            z = z
        };
    }

    public static Vector2 WorldToIsoCoordinate(Vector3 world)
    {
        Vector2 result = new Vector2();

        float worldX = world.x / (tileWidthRatio * spacing) * isoScale;
        float worldY = world.y / (tileHeightRatio * spacing / 2f) * isoScale;

        // Inverts IsoToWorldCoordinate and rounds: world (75, -31.5) scales to (100, -100), so y =
        // round(0 / 2) = 0 and x = round(100 - 0) = 100.
        result.y = Mathf.Round((worldX + worldY) / 2);
        result.x = Mathf.Round(worldX - result.y);

        return result;
    }

    public static IsometricTile GetTileAt(Vector2 isoCoordinate)
    {
        // Scans every IsometricTile in the scene, so cost grows with tile count; returns null when
        // no tile has exactly this coordinate.
        IsometricTile[] tiles = FindObjectsOfType<IsometricTile>();

        foreach(var tile in tiles)
        {
            if(tile.isometricTransform == isoCoordinate)
            {
                return tile;
             }
        }

        return null;
    }

    protected virtual void TileUpdate()
    {
        transform.position = IsoToWorldCoordinate(isometricTransform, projectionDepth);

        // Example: iso (3, 1) at height 2 gets sorting order 2 + 200 = 202.
        renderer.sortingOrder = Mathf.FloorToInt(isometricTransform.x - isometricTransform.y) + (sortingLayerOffsetPerLevel * height);
    }

    protected virtual void TileStart()
    {
        renderer = GetComponent<SpriteRenderer>();
    }

    protected void OnDestroy()
    {
        TileOnDestroy();
    }

    protected virtual void TileOnDestroy()
    {
    }
}
