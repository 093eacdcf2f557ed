/*
 * Tests MoveTile placement against a target at (0, 0) with a tolerance of 0.3, the spawner's
 * choice of place when one is taken, and the round trip between isometric and world coordinates.
 * MoveTile.TileCollection is static, so tests that depend on placed tiles clear it first.
 */
using UnityEngine;
using Xunit;

public class TileTests
{
    /// <summary>
    /// Builds a tile of that type at an isometric place, moving in the given direction.
    /// </summary>
    private static MoveTile NewTile(int type, float x, float y, float directionX, float directionY)
    {
        MoveTile tile = new GameObject("Tile").AddComponent<MoveTile>();
        tile.SetType(type);
        tile.SetPosition(new Vector2(x, y));
        tile.SetDirection(new Vector2(directionX, directionY));
        return tile;
    }

    /// <summary>
    /// Type 1 at (1, 0.2) is 0.2 off the place (1, 0) and snaps there; at (1, 0.4) it is 0.4 off,
    /// past 0.3, so Attach fails and the place is left unchanged. Types 1 and 2 snap to (1, 0),
    /// type 3 to (0, -1) and type 4 to (0, 1).
    /// </summary>
    [Theory]
    [InlineData(1, 1f, 0.2f, 1f, 0.4f, 1f, 0f)]
    [InlineData(2, 1f, -0.2f, 1f, -0.4f, 1f, 0f)]
    [InlineData(3, 0.2f, -1f, -0.4f, -1f, 0f, -1f)]
    [InlineData(4, -0.2f, 1f, 0.4f, 1f, 0f, 1f)]
    public void AttachSnapsBesideTheTargetOnlyWhenInLine(int type, float inX, float inY, float outX, float outY, float snapX, float snapY)
    {
        MoveTile inLine = NewTile(type, inX, inY, 0f, 0f);
        Assert.True(inLine.Attach(new Vector2(0f, 0f), 0.3f));
        Assert.Equal(new Vector2(snapX, snapY), inLine.isometricTransform);

        MoveTile outOfLine = NewTile(type, outX, outY, 0f, 0f);
        Assert.False(outOfLine.Attach(new Vector2(0f, 0f), 0.3f));
        Assert.Equal(new Vector2(outX, outY), outOfLine.isometricTransform);
    }

    /// <summary>
    /// Type 1 moving along (0, 1) has not passed the target at y 0.2 but has at y 0.4; type 3
    /// moving along (-1, 0) behaves the same way at x -0.2 and -0.4.
    /// </summary>
    [Theory]
    [InlineData(1, 0f, 1f, 1f, 0.2f, 1f, 0.4f)]
    [InlineData(2, 0f, -1f, 1f, -0.2f, 1f, -0.4f)]
    [InlineData(3, -1f, 0f, -0.2f, -1f, -0.4f, -1f)]
    [InlineData(4, -1f, 0f, -0.2f, 1f, -0.4f, 1f)]
    public void CheckOvershotOnlyPastTheTarget(int type, float directionX, float directionY, float beforeX, float beforeY, float pastX, float pastY)
    {
        MoveTile.TileCollection.Clear();
        Assert.False(NewTile(type, beforeX, beforeY, directionX, directionY).CheckOvershot(new Vector2(0f, 0f), 0.3f));
        Assert.True(NewTile(type, pastX, pastY, directionX, directionY).CheckOvershot(new Vector2(0f, 0f), 0.3f));
    }

    [Fact]
    public void CheckOvershotWhenAPlacedTileStandsInThePath()
    {
        MoveTile.TileCollection.Clear();
        // A placed tile at (5, -1) blocks the path: moving along (-1, 0), a tile 1.2 from it has
        // not overshot, but one 0.6 from it has, though both are far from the target.
        NewTile(3, 5f, -1f, 0f, 0f).AddToDictionary();

        Assert.False(NewTile(3, 6.2f, -1f, -1f, 0f).CheckOvershot(new Vector2(0f, 0f), 0.3f));
        Assert.True(NewTile(3, 5.6f, -1f, -1f, 0f).CheckOvershot(new Vector2(0f, 0f), 0.3f));
    }

    [Fact]
    public void SpawnTileComesDownWhenTheUpPlaceIsTaken()
    {
        Program game = Launch.Game(null, 0);
        TileSpawner spawner = game.manager.GetComponent<TileSpawner>();
        MoveTile top = GameObject.FindGameObjectWithTag("StartTile").GetComponent<MoveTile>();
        // Takes the place at (-2, -1), beside the start tile at (-2, 0).
        NewTile(3, -2f, -1f, 0f, 0f).AddToDictionary();

        int fromTheSide = 0;
        // Each tile spawned 10 to the side must come in on row y + 1 and attach at (-2, 1); 100
        // spawns are made so that at least one comes from that side.
        for (int i = 0; i < 100; i++)
        {
            MoveTile tile = spawner.SpawnTile(top, 1f, TileModifier.Modifiers.None, new Color(1f, 0f, 0f));
            if (tile.isometricTransform.x == top.isometricTransform.x + 10f)
            {
                fromTheSide++;
                Assert.Equal(top.isometricTransform.y + 1f, tile.isometricTransform.y);
                tile.SetPosition(new Vector2(-2f, 1f));
                Assert.True(tile.Attach(top.isometricTransform, 0.3f));
                Assert.Equal(new Vector2(-2f, 1f), tile.isometricTransform);
            }
        }
        Assert.True(fromTheSide > 0);
    }

    [Fact]
    public void WorldToIsoCoordinateGivesBackTheTile()
    {
        // Converting a tile to world space at height 0 and back gives the same tile.
        Vector3 world = IsometricTile.IsoToWorldCoordinate(new Vector2(-7f, 12f), 0f);
        Assert.Equal(new Vector2(-7f, 12f), IsometricTile.WorldToIsoCoordinate(world));
    }
}
