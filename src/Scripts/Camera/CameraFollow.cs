/*
 * Moves the camera part of the way toward the latest tile's world point each frame, or all the way
 * on SnapToTarget.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public GameManagerV2 manager;
    public float smoothing = 5f;

    void Update()
    {
        //Before the first game there is no latest tile
        if (manager.LatestTile != null)
        {
            // With smoothing 5 and 1/60 s frames, each frame closes 5/60 of the remaining gap.
            transform.position += (TargetPosition() - transform.position) * (smoothing * Time.deltaTime);
        }
    }

    public void SnapToTarget()
    {
        transform.position = TargetPosition();
    }

    private Vector3 TargetPosition()
    {
        return IsometricTile.IsoToWorldCoordinate(manager.LatestTile.isometricTransform, transform.position.z);
    }
}
