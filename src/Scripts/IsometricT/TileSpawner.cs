using UnityEngine;

public class TileSpawner : MonoBehaviour {

    [Header("Tile Properties")]
    public GameObject tilePrefab;
    public GameObject[] decorations;
    public GameObject[] modifierPrefabs;

    [Space(10f)]
    [Range(0f, 1f)]
    public float decorationFrequency;

    /*
     * TILE TYPES
     * 1: Goes LEFT (-X, +Y)
     * 2: Goes RIGHT (+X, -Y)
     * 3: Goes UP (+X, +Y)
     * 4: Goes DOWN (-X, -Y)
     */
    public MoveTile SpawnTile(MoveTile latestTile, float speed, TileModifier.Modifiers modifier, Color color)
    {
        Vector2 position = new Vector2();
        Vector2 direction = new Vector2();

        //RNG to choose spawn direction
        int chooseSpawnOrigin = Random.Range(1, 5);

        //Spawning process is as follows:
        //Set value of 'position' to a position to place the new tile
        //These positions are accoring to camera direction
        //Tiles should spawn from OUTSIDE the camera so players don't see them pop into the frame

        //Set direction of tile to move to meet with latestTile
        //Check for collisions with other tiles
        //If there are other tiles in the way, just switch the direction
        switch (chooseSpawnOrigin)
        {
            //South east of last tile, aka tile spawns from bottom left of screen
            case 1: //LEFT
                // Starts 8 cells below in y, moving +y, in the x + 1 column that Attach snaps type
                // 1 to. At speed s it arrives after about 8 / s seconds.
                position = new Vector2(latestTile.isometricTransform.x + 1f, latestTile.isometricTransform.y - 8f);
                direction = new Vector2(0, 1);
                break;
            //North west of last tile, aka tile spawns from top right of screen
            case 2: //RIGHT
                // Mirror of LEFT: starts 8 cells above in y, moving -y.
                position = new Vector2(latestTile.isometricTransform.x + 1f, latestTile.isometricTransform.y + 8f);
                direction = new Vector2(0, -1);
                break;
            //North east of last tile, aka tile spawns from bottom right of screen
            //**Straight up or straight down, but going up here so we show straight up**
            case 3: //UP
                //Anything that spawns North of a tile MUST spawn 1 unit ahead of it
                //This is because multiple tiles can be next to one other tile, like below.
                //# @  In this example, only @ can be set but * must be set 1 unit ahead
                //  #
                position = new Vector2(latestTile.isometricTransform.x + 10f, latestTile.isometricTransform.y - 1f);
                // If the cell below is taken, spawn on the other side and retype as DOWN, because
                // Attach and CheckOvershot pick the snap offset by type. Example: latest (5, 2)
                // with (5, 1) taken spawns at (15, 3) and snaps to (5, 3).
                if (MoveTile.GetTileAt(new Key(latestTile.isometricTransform + new Vector2(0, -1))) != null)
                {
                    position.y = latestTile.isometricTransform.y + 1;
                    chooseSpawnOrigin = 4;
                }
                // UP and DOWN both travel -x, starting 10 cells ahead.
                direction = new Vector2(-1, 0);
                break;
            //South west of last tile, aka tile spawns from top left of screen
            //**Straight up or straight down, but going up here so we show straight down**
            case 4: //DOWN
                position = new Vector2(latestTile.isometricTransform.x + 10f, latestTile.isometricTransform.y +1f);
                // Mirror of UP: if the cell above is taken, spawn below and retype as UP.
                if (MoveTile.GetTileAt(new Key(latestTile.isometricTransform + new Vector2(0, 1))) != null)
                {
                    position.y = latestTile.isometricTransform.y -1;
                    chooseSpawnOrigin = 3;
                }
                direction = new Vector2(-1, 0);
                break;
        }

        // Placed at the spawner first; the tile's next Update moves it to its iso position.
        GameObject tile = Instantiate(tilePrefab, transform.position, Quaternion.identity) as GameObject;
        //Get MoveTile class of tile, we need to add direction, postion, and type values
        MoveTile moveTile = tile.GetComponent<MoveTile>();

        //Set direction, position, and type
        moveTile.SetDirection(direction);
        moveTile.SetPosition(position);
        moveTile.SetType(chooseSpawnOrigin);
        moveTile.SetModifier(modifier);
        moveTile.SetSpeed(speed);

        // Only plain tiles get decorations, so a tile carries at most one child for LateStart to
        // find.
        if(modifier == TileModifier.Modifiers.None)
        {
            if (Random.Range(0f,1f) < decorationFrequency)
            {
                // The integer upper bound is exclusive; decorations must not be empty.
                GameObject decoration = Instantiate(decorations[Random.Range(0, decorations.Length)], Vector3.zero, Quaternion.identity) as GameObject;
                decoration.transform.parent = moveTile.transform;
                decoration.transform.localPosition = Vector3.zero;
                decoration.GetComponent<Decoration>().UpdateColor(color);
            }

            UpdateColor(color, tile);

        }
        else
        {
            ModTile(moveTile, modifier, color);
        }

        moveTile.LateStart();

        return moveTile;
    }

    public void ModTile(MoveTile parent, TileModifier.Modifiers modifiers, Color color)
    {
        int modType;
        switch (modifiers)
        {
            case TileModifier.Modifiers.DoubleScore:
                modType = 0;
                break;
            case TileModifier.Modifiers.DoubleTime:
                modType = 1;
                break;
            case TileModifier.Modifiers.HalfTime:
                modType = 2;
                break;
            case TileModifier.Modifiers.Hidden:
                modType = 3;
                break;
            default:
                // ModTile must never be called with None.
                throw new System.ArgumentOutOfRangeException();
        }
        // Prefabs are indexed in enum order without None, so four entries are needed.
        GameObject mod = Instantiate(modifierPrefabs[modType], Vector3.zero, Quaternion.identity) as GameObject;
        mod.transform.parent = parent.transform;
        mod.transform.localPosition = Vector3.zero;

        UpdateColor(color, parent.gameObject);
    }

    private void UpdateColor(Color color, GameObject obj)
    {
        // Reuse an existing UpdateColor rather than stacking a second one.
        if (obj.GetComponent<UpdateColor>() == null)
        {
            obj.AddComponent<UpdateColor>();
        }
        obj.GetComponent<UpdateColor>().SetNewColor(color);
    }
}
