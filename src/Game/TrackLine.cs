/*
 * One horizontal or vertical track segment between two integer tile points. Its length and
 * direction are computed once, in the constructor. A tile lies on it when its distances to both
 * ends add up to the length, and Lerp interpolates between the ends.
 */
using System;
using UnityEngine;

namespace TALRANIA.Game
{
    public class TrackLine
    {
        public float Length { get; private set; }
        public Vector2Int StartPosition { get; private set; }
        public Vector2Int EndPosition { get; private set; }
        public Direction Direction { get; private set; }

        public TrackLine(Vector2Int startPosition, Vector2Int endPosition)
        {
            // Equal start and end points pass this check, but they reach CalculateDirection's
            // final branch and throw.
            if (startPosition.x == endPosition.x || startPosition.y == endPosition.y) //Make sure it's a straight horizontal or vertical line
            {
                this.StartPosition = startPosition;
                this.EndPosition = endPosition;
                this.Length = Vector2.Distance(StartPosition, EndPosition);
                CalculateDirection();
            }
            else
                throw new Exception("Points dont form a straight horizonal or vertical line!");
        }

        public bool PositionIsOnLine(Vector2Int position)
        { //Check if position is on the line
            // On the line (0,0)-(3,0), tile (1,0) gives 1+2=3 and counts as on it. Tile (1,1)
            // gives about 1.41+2.24 and does not.
            return Mathf.Abs(Length - (Vector2.Distance(position, StartPosition) + Vector2.Distance(position, EndPosition))) <= Mathf.Epsilon;
        }

        public Vector2 Lerp(float t)
        {
            return Vector2.Lerp(StartPosition, EndPosition, t);
        }

        /// <summary>
        /// Should only be called in the constructor since its dependent on positions
        /// </summary>
        private void CalculateDirection()
        {
            // The direction comes from which coordinate changes and its sign, with increasing y
            // counted as Up.
            if (StartPosition.x > EndPosition.x && StartPosition.y == EndPosition.y)
                Direction = Direction.Left;
            else if (StartPosition.x == EndPosition.x && StartPosition.y < EndPosition.y)
                Direction = Direction.Up;
            else if (StartPosition.x < EndPosition.x && StartPosition.y == EndPosition.y)
                Direction = Direction.Right;
            else if (StartPosition.x == EndPosition.x && StartPosition.y > EndPosition.y)
                Direction = Direction.Down;
            else
                throw new Exception("Line does not have a valid direction!");
        }
    }
}
