/*
 * Builds the single Track from this object's child transforms at Initialize, with one TrackLine
 * between each consecutive pair, and then serves track queries. At least two children are needed,
 * all on whole-number coordinates, or Initialize throws. Movers hold their progress as a fraction
 * from 0 to 1, which IncreaseProgress advances by distance per second.
 */
using System;
using UnityEngine;

namespace TALRANIA.Game
{
    public class TrackManager : ManagerObject
    {
        public static TrackManager Instance { get; private set; }
        public bool HasTrack => track != null;

        private Track track;

        public override void Initialize()
        {
            // A second manager throws before building a track, so only the first instance ever
            // owns one.
            if (Instance == null)
                Instance = this;
            else
                throw new Exception("There already exists a singleton instance for Trackmanager!");

            CreateTrack();
        }

        public bool PositionIsOnTrack(Vector2Int position)
        {
            return track.PositionIsOnTrack(position);
        }

        public float IncreaseProgress(float progress, float speed)
        {
            // Progress is turned into distance, this frame's travel is added, and the result is
            // turned back into a fraction. With length 10, progress 0.5, speed 2 and deltaTime
            // 0.5, that gives 6 units, returned as 0.6.
            float length = track.Length * progress;
            length += speed * Time.deltaTime;
            return Mathf.Clamp(length / track.Length, 0f, 1f);
        }

        public TrackPoint LerpTrack(float t)
        {
            return track.Lerp(t);
        }

        /// <summary>
        /// Is called in the beginning of the game to populate the lines in the Track
        /// </summary>
        private void CreateTrack()
        {
            Vector2Int[] points = new Vector2Int[transform.childCount];

            if (points.Length > 1)
            {
                //Convert points to ints
                for (int i = 0; i < points.Length; i++)
                {
                    // The children's order in the hierarchy sets the point order, and so the
                    // direction of travel.
                    Vector2 position = transform.GetChild(i).position;

                    // Any fractional part leaves a nonzero remainder, for example 2.5 % 1 = 0.5,
                    // which rejects the point.
                    if (position.x % 1 == 0 && position.y % 1 == 0)
                    {
                        points[i] = new Vector2Int((int)position.x, (int)position.y);
                    }
                    else
                        throw new Exception($"Point {i + 1} has decimal coordinates!");
                }

                //Create lines between the points
                TrackLine[] lines = new TrackLine[points.Length - 1];
                for (int i = 0; i < lines.Length; i++)
                {
                    // Each consecutive pair must share an x or a y coordinate, or the TrackLine
                    // constructor throws.
                    lines[i] = new TrackLine(points[i], points[i + 1]);
                }

                track = new Track(lines);
            }
            else
                throw new Exception("There are not enough points to make a track. (At least 2)");
        }
    }
}
