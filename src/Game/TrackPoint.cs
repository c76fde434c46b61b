/*
 * Pairs a world position on the track with the direction of its line, plus a tile made by
 * truncating the coordinates toward zero. For example, (2.7, -0.4) gives tile (2, 0).
 */
using UnityEngine;

namespace TALRANIA.Game
{
    public struct TrackPoint
    {
        public Vector2 WorldPosition { get; private set; }
        public Vector2Int TilePos { get; private set; }
        public Direction Direction { get; private set; }

        public TrackPoint(Vector2 worldPosition, Direction direction) => (WorldPosition, TilePos, Direction) = (worldPosition, new Vector2Int((int) worldPosition.x, (int) worldPosition.y), direction);
    } 
}
