/*
 * Defines a tile that slides along its direction until the player snaps it next to the last placed
 * tile, plus a static, sorted registry of placed tiles keyed by grid position. TileSpawner sets
 * direction, position, type, modifier and speed before the tile's first frame. GameManagerV2 then
 * calls CheckOvershot each frame and Attach on a tap, and on success calls AddToDictionary,
 * ActivateMod and ToggleGlow. Neighbour lookups go through TileCollection, and a destroyed tile
 * removes itself from it. Fall and SlowFade end a tile's life after a loss.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Orders positions by descending x, then ascending y; positions equal in both compare as 0, which
/// SortedDictionary treats as the same key. Example: (3, 0) sorts before (2, 5), and (2, 1) before
/// (2, 4).
/// </summary>
public struct Key : System.IComparable<Key>
{
    private Vector2 position;
    public Key(Vector2 position)
    {
        this.position = position;
    }

    public int CompareTo(Key other)
    {
        if (this.position.x == other.position.x)
        {
            return (this.position.y == other.position.y) ? 0 : (int)(this.position.y - other.position.y);
        }
        else
        {
            return (int)(other.position.x - this.position.x);
        }
    }
}

public class MoveTile : IsometricTile
{
    [Header("Movement")]
    public float moveSpeed;

    /// <summary>
    /// Shared by all tiles and GameManagerV2. In the shown code only the start tile and
    /// successfully attached tiles are added, so the moving tile is not in it.
    /// </summary>
    public static SortedDictionary<Key, MoveTile> TileCollection = new SortedDictionary<Key, MoveTile>();

    [HideInInspector]
    public int score = 1;

    private Key dictionaryKey;
    private Vector2 direction;

    /// <summary>
    /// Set by TileSpawner: 1 left, 2 right, 3 up, 4 down. It decides which axis Attach and
    /// CheckOvershot test.
    /// </summary>
    private int type;
    private bool stop, fade, glow;
    private float colorChangeFactor = 1;

    private GameManagerV2 manager;
    private SpriteRenderer sRenderer; //Sprite renderer of this object (for glow effect)
    private SpriteRenderer childRenderer; //Sprite renderer of attached decoration (for fade effect)

    private TileModifier.Modifiers modifier;

    private Color originalGlowColor;

    private float colorOffset, colorChangeRate;

    protected override void TileStart()
    {

        base.TileStart();
        manager = GameObject.FindGameObjectWithTag("Manager").GetComponent<GameManagerV2>();
        sRenderer = GetComponent<SpriteRenderer>();

        if (gameObject.tag != "StartTile")
        {
            // Spawned tiles are destroyed after 25 seconds, which also removes them from
            // TileCollection through TileOnDestroy; the start tile is kept across runs.
            Destroy(gameObject, 25f);
        }
    }



    protected override void TileUpdate()
    {
        // While stopped, transform.position is no longer written, so the tween started by Fall can
        // move the object.
        if (!stop)
        {
            base.TileUpdate();
            isometricTransform += direction * Time.deltaTime * moveSpeed;
        }

        if (glow && !stop && !fade)
        {
            // Pulses colorOffset between 0 and 0.2 at 0.5 per second, about 0.4 s from one end to
            // the other, and applies it to the color captured by ToggleGlow.
            colorChangeRate = Time.deltaTime / 2 * colorChangeFactor;

            if (colorOffset > 0.2f)
            {
                colorOffset = 0.2f;
                colorChangeFactor = -1f;
            }
            else if (colorOffset < 0)
            {
                colorOffset = 0;
                colorChangeFactor = 1f;
            }
            colorOffset += colorChangeRate;

            sRenderer.color = originalGlowColor.ModifyBrightness(colorOffset);
        }

        if (fade)
        {
            // Divides speed by 1.1 every frame, so after ten frames it is about 39% of its earlier
            // value.
            moveSpeed = moveSpeed / 1.1f;
        }
    }

    IEnumerator Fade()
    {
        // Alpha drops by 0.03 per frame, so a fully opaque tile takes about 34 frames, and the
        // decoration child fades with it.
        while (sRenderer.color.a > 0)
        {
            Color color = sRenderer.color;
            color.a -= 0.03f;
            sRenderer.color = color;
            if (childRenderer != null)
            {
                childRenderer.color = color;
            }
            yield return new WaitForEndOfFrame();
        }
        if (sRenderer.color.a <= 0)
        {
            Destroy(gameObject);
        }
    }


    public void SetDirection(Vector2 dir)
    {
        direction = dir;
    }

    public void SetPosition(Vector2 isoPos)
    {
        isometricTransform = isoPos;
    }

    public void SetSpeed(float speed)
    {
        moveSpeed = speed;
    }

    public void SetType(int type)
    {
        this.type = type;
    }

    //Not currently used
    private bool AttachAdd(Vector2 targetIsoTransform, float snapLeniency)
    {
        bool snapped = Attach(targetIsoTransform, snapLeniency);
        AddToDictionary();
        return snapped;
    }


    /// <summary>
    /// Enabling records the current color as the glow base, and disabling writes that base back, so
    /// a tile's color must be set before glow is enabled. The renderer is fetched here in case
    /// TileStart has not run yet.
    /// </summary>
    public void ToggleGlow(bool _enabled)
    {
        glow = _enabled;

        if (sRenderer == null)
        {
            sRenderer = GetComponent<SpriteRenderer>();
        }
        if (glow)
        {
            originalGlowColor = sRenderer.color;
        }
        else
        {
            sRenderer.color = originalGlowColor;
        }
    }

    public void AddToDictionary()
    {
        dictionaryKey = new Key(isometricTransform);
        // SortedDictionary.Add throws if an equal Key is already present, so each grid position
        // can hold only one registered tile.
        TileCollection.Add(dictionaryKey, this);
    }

    public void RemoveFromList()
    {
        TileCollection.Remove(dictionaryKey);
    }

    /// <summary>
    /// Rounds to the nearest cell and looks up the four neighbours in TileCollection in the order
    /// -x, +y, +x, -y; a missing neighbour is null.
    /// </summary>
    public MoveTile[] GetAdjacentTiles()
    {
        Vector2 tileCoord = isometricTransform;
        tileCoord.x = Mathf.Round(tileCoord.x);
        tileCoord.y = Mathf.Round(tileCoord.y);
        MoveTile[] tiles = new MoveTile[4];

        tiles[0] = GetTileAt(new Key(new Vector2(tileCoord.x - 1, tileCoord.y)));
        tiles[1] = GetTileAt(new Key(new Vector2(tileCoord.x, tileCoord.y + 1)));
        tiles[2] = GetTileAt(new Key(new Vector2(tileCoord.x + 1, tileCoord.y)));
        tiles[3] = GetTileAt(new Key(new Vector2(tileCoord.x, tileCoord.y - 1)));

        return tiles;
    }

    //Tries to connect this tile to the target tile at targetIsoTransform
    //Returns TRUE if successful, FALSE otherwise
    public bool Attach(Vector2 targetIsoTransform, float snapLeniency)
    {
        // Types 1 and 2 move along y, so only y is tested against the target within the open range
        // of ±snapLeniency; types 3 and 4 test x. Example: with leniency 0.3 and target y 0, a
        // tile at y 0.2 snaps and one at y 0.35 fails.
        switch (type)
        {
            case 1: //LEFT
                if (isometricTransform.y < targetIsoTransform.y + snapLeniency && 
                    isometricTransform.y > targetIsoTransform.y - snapLeniency)
                {
                    isometricTransform = targetIsoTransform + new Vector2(1f, 0f);
                    moveSpeed = 0;
                    return true;
                }
                else
                    return false;
                
            case 2: //RIGHT
                if (isometricTransform.y < targetIsoTransform.y + snapLeniency &&
                    isometricTransform.y > targetIsoTransform.y - snapLeniency)
                {
                    isometricTransform = targetIsoTransform + new Vector2(1f, 0f);
                    moveSpeed = 0;
                    return true;
                }
                else
                    return false;

            case 3: //UP
                if (isometricTransform.x < targetIsoTransform.x + snapLeniency &&
                    isometricTransform.x > targetIsoTransform.x - snapLeniency)
                {
                    isometricTransform = targetIsoTransform + new Vector2(0f, -1f);
                    moveSpeed = 0;
                    return true;
                }
                else
                    return false;

            case 4: //DOWN
                if (isometricTransform.x < targetIsoTransform.x + snapLeniency &&
                    isometricTransform.x > targetIsoTransform.x - snapLeniency)
                {
                    isometricTransform = targetIsoTransform + new Vector2(0f, 1f);
                    moveSpeed = 0;
                    return true;
                }
                else
                {
                    return false;
                }
            default:
                Debug.Log("Invalid Type! (Attach)");
                return false;
        }
    }

    public bool CheckOvershot(Vector2 targetIsoTransform, float snapLeniency)
    {
        if (CheckOverlap(snapLeniency))
        {
            return true;
        }
        // A case is true once the tile has passed the target by more than snapLeniency along its
        // movement: type 1 moves +y, type 2 moves -y, and types 3 and 4 move -x.
        switch (type)
        {
            case 1:
                return isometricTransform.y > targetIsoTransform.y + snapLeniency;
            case 2:
                return isometricTransform.y < targetIsoTransform.y - snapLeniency;
            case 3:
                return isometricTransform.x < targetIsoTransform.x - snapLeniency;

            case 4:
                return isometricTransform.x < targetIsoTransform.x - snapLeniency;

            default:
                Debug.Log("Invalid Type! (CheckOvershot)");
                return false;
        }
    }

    private bool CheckOverlap(float snapLeniency)
    {
        // Looks one cell ahead of the rounded position, and reports a hit when the gap to a tile
        // there is under |direction| - snapLeniency. Example: direction (0, 1), leniency 0.3, tile
        // at y 2.4 rounds to 2, and a registered tile at y 3 is 0.6 away, under 0.7.
        Vector2 nextPos = isometricTransform;
        nextPos.x = Mathf.Round(nextPos.x);
        nextPos.y = Mathf.Round(nextPos.y);
        nextPos += direction;
        MoveTile targetTile = GetTileAt(new Key(nextPos));

        if (targetTile != null)
        {
            Vector2 offset = targetTile.isometricTransform - isometricTransform;
            offset.x = Mathf.Abs(offset.x);
            offset.y = Mathf.Abs(offset.y);
            return (offset.x < Mathf.Abs(direction.x) - snapLeniency || offset.y < Mathf.Abs(direction.y) - snapLeniency);
            
        }
        else
            return false;
    }

    public static MoveTile GetTileAt(Key key)
    {
        MoveTile result;
        return TileCollection.TryGetValue(key, out result) ? result : null;
    }

    public void Fall(float delay)
    {
        stop = true;
        // Moves the tile 25 world units down over one second with ease-in, after the given delay.
        iTweenExtensions.MoveAdd(gameObject, new Vector3(0f, -25f, 0f), 1f, delay, EaseType.easeInCubic);

    }
    public void UndoFall()
    {
        // Clearing stop lets TileUpdate place the tile from isometricTransform again, and the
        // leftover iTween component is removed so it no longer moves the object.
        stop = false;
        if(GetComponent<iTween>())
            Destroy(GetComponent<iTween>());
    }
    public void SlowFade()
    {
        fade = true;
        StartCoroutine("Fade");
        Destroy(GetComponent<UpdateColor>());
    }

    protected override void TileOnDestroy()
    {
        base.TileOnDestroy();
        RemoveFromList();
    }

    public void LateStart()
    {
        // Called by TileSpawner after any decoration or modifier child is attached, so Fade can
        // dim that child; only a single child is picked up.
        if (transform.childCount == 1)
        {
            childRenderer = transform.GetChild(0).GetComponent<SpriteRenderer>();
        }
    }

    public void SetModifier(TileModifier.Modifiers mod)
    {
        modifier = mod;
    }

    public void ActivateMod()
    {
        TileModifier.ModifierBehavior(modifier, this);
    }

}
