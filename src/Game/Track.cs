/*
 * Chains straight TrackLines into one path whose parameter t runs from 0 to 1 over its total
 * length. The constructor sums the line lengths and precomputes each line's share of t. Lerp scans
 * those shares to find the line that holds t, then interpolates within that line. Any t outside
 * the range clamps to the start or end point.
 */
using System;
using System.Linq;
using UnityEngine;

namespace TALRANIA.Game
{
    public class Track
    {
        public float Length { get; private set; }

        public TrackLine[] Lines { get; private set; }

        /// <summary>
        /// Lines must be non-empty, because First and Last throw on an empty array.
        /// </summary>
        public Vector2 StartPoint => Lines.First().StartPosition;
        public Vector2 EndPoint => Lines.Last().EndPosition;

        private TValues[] tValues;

        public Track(TrackLine[] lines)
        {
            Lines = lines;
            Length = Lines.Sum(l => l.Length);

            CalculateTValues();
        }

        public bool PositionIsOnTrack(Vector2Int position)
        {
            return Lines.Any(l => l.PositionIsOnLine(position));
        }

        public TrackPoint Lerp(float t)
        {
            if (t <= 0f)
                return new TrackPoint(StartPoint, Lines.First().Direction);
            else if (t >= 1f)
                return new TrackPoint(EndPoint, Lines.Last().Direction);


            TrackLine tLine = null;

            TValues values = new TValues();
            for (int i = 0; i < Lines.Length; i++)
            {
                values = tValues[i];
                if (t >= values.StartT && t < values.EndT)
                {
                    tLine = Lines[i];
                    break;
                }
            }

            if (tLine != null)
            {
                // Lines of length 3 and 1 give the spans [0,0.75) and [0.75,1). So t=0.5 picks the
                // first line with z=0.5/0.75, about 0.667.
                float z = Mathf.InverseLerp(values.StartT, values.EndT, t);
                return new TrackPoint(tLine.Lerp(z), tLine.Direction);
            }
            else
                throw new Exception("tLine is null. This should not happen. Send help!");
        }

        private void CalculateTValues()
        {
            tValues = new TValues[Lines.Length];

            float sumLength = 0f;
            for (int i = 0; i < Lines.Length; i++)
            {
                // A zero total Length makes InverseLerp return 0 for every bound. Every span is
                // then empty, and Lerp finds no line for 0<t<1.
                float startT = Mathf.InverseLerp(0f, Length, sumLength);
                sumLength += Lines[i].Length;
                float endT = Mathf.InverseLerp(0f, Length, sumLength);

                tValues[i] = new TValues(startT, endT);
            }
        }

        private struct TValues
        {
            public float StartT { get; private set; }
            public float EndT { get; private set; }

            public TValues(float startT, float endT) => (StartT, EndT) = (startT, endT);

        }
    }
}
