/*
 * Runs the game as a loop over CurrentGameState with three states: MainMenu, Playing and Lost. In
 * Playing, each frame either asks TileSpawner for a new sliding tile when none is moving, or
 * watches the moving tile. An overshoot or a failed tap ends the run, and a successful Connect
 * snaps the tile next to LatestTile, adds its score and makes it the new LatestTile. On a loss,
 * UIHandler.ShowUI is called and every tile in the shared MoveTile.TileCollection drops one by
 * one. StartGame empties that collection and rebuilds the board from the start tile, and
 * RestartGame stops the drop coroutine first.
 */
using System.Collections;
using UnityEngine;

public class GameManagerV2 : MonoBehaviour
{
    [Space(10f)]
    [Header("Game Difficulty")]
    public float initialTileSpeed;
    [Range(0f, 1f)]
    public float snapLeniency;
    [Range(0f, 1f)]
    public float modFrequency;
    public Color[] colors;
    public Color[] modifierColors;

    [Space(10f)]
    [Header("Audio")]
    public AudioHandler audioHandler;

    [Space(10f)]
    [Header("Debug")]
    private bool autoPlay;

    private MoveTile latestTile;
    private MoveTile movingTile;

    private TileSpawner tileSpawner;
    private UIHandler uiHandler;

    private bool tilesFell;
    private int colorOffset;
    /// <summary>
    /// Captured once here so StartGame can repaint the start tile in its original color on every
    /// new run.
    /// </summary>
    private Color startTileColor;

    public long Score { get; private set; }
    [HideInInspector]
    public GameState CurrentGameState { get; private set; }
    public MoveTile LatestTile { get { return latestTile; } }

    void Awake()
    {
        tileSpawner = GetComponent<TileSpawner>();
        uiHandler = GetComponent<UIHandler>();

        Application.targetFrameRate = 99999;
    }

    void Start()
    {
        CurrentGameState = GameState.MainMenu;
        startTileColor = GameObject.FindGameObjectWithTag("StartTile").GetComponent<SpriteRenderer>().color;

    }


    public void StartGame()
    {
        AdManager.Instance.HideBanner();

        colorOffset = Random.Range(0, colors.Length);

        Score = 0;
        tilesFell = false;

        // Cleared here because the start tile is not destroyed and is registered again below, and
        // SortedDictionary.Add would throw if its key from the last run were still present.
        MoveTile.TileCollection.Clear();
        GameObject[] pastTiles = GameObject.FindGameObjectsWithTag("MoveTile");

        foreach (GameObject child in pastTiles)
        { 
            Destroy(child);
        }

        latestTile = GameObject.FindGameObjectWithTag("StartTile").GetComponent<MoveTile>();
        latestTile.GetComponent<SpriteRenderer>().color = startTileColor;
        // Reverses the previous loss's Fall, so TileUpdate again places the start tile from its
        // iso coordinate.
        latestTile.UndoFall();
        latestTile.SetPosition(new Vector2(-2f, 0f));
        Camera.main.GetComponent<CameraFollow>().SnapToTarget();
        LatestTile.AddToDictionary();
        // Glow is switched on after the color reset, so ToggleGlow captures startTileColor as the
        // base it pulses and later restores.
        LatestTile.ToggleGlow(true);

        movingTile = null;
        CurrentGameState = GameState.Playing;
    }

    protected void DebugFunction()
    {
        // Middle click toggles autoPlay and a held right button runs time four times faster. With
        // autoPlay on, every frame with a moving tile calls Connect, and a miss does not end the
        // run.
        if (Input.GetMouseButtonDown(2))
        {
            autoPlay = !autoPlay;
        }
        if (Input.GetMouseButton(1))
        {
            Time.timeScale = 4;
        }
        else
        {
            Time.timeScale = 1;
        }

        if (autoPlay && movingTile != null)
        {
            Connect();
        }
    }

    protected void Update()
    {
        switch (CurrentGameState)
        {
            case GameState.Playing:

                if (movingTile != null)
                {
                    // Checked each frame before input, so a tile that slides past LatestTile by
                    // more than snapLeniency, or runs into another tile, loses the run with a
                    // one-second delay before the lose screen.
                    if (movingTile.CheckOvershot(LatestTile.isometricTransform, snapLeniency))
                    {
                        uiHandler.ShowUI(1f);
                        CurrentGameState = GameState.Lost;
                    }

                    if (Input.GetMouseButtonDown(0) || Input.touchCount > 0)
                    {
                        // When touches are present, only the first touch's Began phase connects,
                        // so a held finger does not call Connect every frame; with no touches, a
                        // mouse press is used.
                        if (Input.touchCount > 0)
                        {
                            if (Input.GetTouch(0).phase == TouchPhase.Began)
                            {
                                Connect();
                            }
                        }
                        else
                        {
                            Connect();
                        }
                    }
                }

                else
                {
                    TileModifier.Modifiers modifier = TileModifier.Modifiers.None;

                    if (Random.Range(0f, 1f) < modFrequency)
                    {
                        modifier = TileModifier.Modifiers.DoubleScore;
                    }

                    // Score is a long, so Score / 10 is whole-number division and the color steps
                    // every ten points; with Score 25, colorOffset 3 and five colors, the index is
                    // (2 + 3) % 5 = 0.
                    Color color = colors[((Score / 10) + colorOffset) % colors.Length];

                    // Speed rises linearly by 3 over the first 100 points and then stays capped:
                    // Score 50 gives initialTileSpeed + 1.5, and Score 100 or more gives
                    // initialTileSpeed + 3.
                    float speed = (Score > 100) ? initialTileSpeed + 3f : initialTileSpeed + (3 * (Score / 100f));

                    movingTile = tileSpawner.SpawnTile(LatestTile, speed, modifier, color);
                }
                break;

            case GameState.Lost:

                if (!tilesFell)
                {
                    tilesFell = true;
                    StartCoroutine("DropAllTiles");
                }

                if (movingTile != null)
                {
                    movingTile.SlowFade();
                    movingTile = null;
                }

                if (Input.GetKeyDown(KeyCode.Escape))
                { 
                    uiHandler.MenuSoundPlay();
                    uiHandler.PostAuthenticateStart();
                    CurrentGameState = GameState.MainMenu;
                }
                break;

            default:
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    Application.Quit();
                }

                break;

        }
    }

    IEnumerator DropAllTiles()
    {
        // Each pass takes the first entry in Key order, drops it with a random delay of up to half
        // a second, removes it and waits 0.1 s. The enumerator is fetched fresh each pass because
        // the removal changes the collection.
        while (MoveTile.TileCollection.Count > 0)
        {
            var e = MoveTile.TileCollection.GetEnumerator();
            e.MoveNext();
            e.Current.Value.Fall(Random.Range(0,0.5f));
            MoveTile.TileCollection.Remove(e.Current.Key);
            yield return new WaitForSeconds(0.1f);
        }
    }

    protected void Connect()
    {
        
        if (movingTile.Attach(LatestTile.isometricTransform, snapLeniency))
        {
            audioHandler.PlayEffect();
            movingTile.AddToDictionary();
            movingTile.ActivateMod();
            Score += movingTile.score;

            uiHandler.UpdateScore();

            // Glow is turned off on the old tile first so it gets its own color back before the
            // moving tile becomes LatestTile.
            LatestTile.ToggleGlow(false);
            movingTile.ToggleGlow(true);
            latestTile = movingTile;
            movingTile = null;
        }

        else
        {
            if (!autoPlay)
            {
                uiHandler.ShowUI(1f);
                CurrentGameState = GameState.Lost;
            }
        }
    }

    public void RestartGame()
    {
        // Stops DropAllTiles, which loops while TileCollection has entries and would otherwise
        // keep dropping the new run's start tile.
        StopAllCoroutines();

        uiHandler.StartOnClick();
    }
}
