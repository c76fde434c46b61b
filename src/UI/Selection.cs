/*
 * Bobs a marker over the selected tower's tile. Awake starts an endless coroutine that moves t
 * between 0 and 1, taking moveTime seconds each way, and eases the y offset between minYOffset and
 * maxYOffset. SelectTower only changes the anchor tile, and with no tower it moves the marker off
 * to x -1000.
 */
using System.Collections;
using TALRANIA.Game.Towers;
using UnityEngine;

namespace TALRANIA.UI
{
    public class Selection : MonoBehaviour
    {
        [SerializeField] private float minYOffset;
        [SerializeField] private float maxYOffset;
        [SerializeField] private float moveTime;

        private Vector2Int position;

        /// <summary>
        /// positoin is -1000 on the x-axis when passed a null reference
        /// </summary>
        /// <param name="tower"></param>
        public void SelectTower(Tower tower)
        {
            if (tower != null)
            {
                position = tower.Position;
            }
            else
                position = new Vector2Int(-1000, 0);
        }

        private void Awake()
        {
            // StartCoroutine runs Move up to its first yield right away, so the first ApplyT uses
            // the default tile (0,0) before SelectTower(null) moves the anchor.
            StartCoroutine(Move());

            SelectTower(null);
        }

        private void ApplyT(float t)
        {
            // SmoothStep eases in and out; t = 0.5 lands halfway between the two offsets. z is set
            // to 0.
            transform.position = new Vector3(position.x, position.y + Mathf.SmoothStep(minYOffset, maxYOffset, t),0);
        }

        private IEnumerator Move()
        {
            float t = 0;

            while(true)
            {
                //while going up
                while(t < 1)
                {
                    // Example: moveTime 0.5 at 60 fps gives steps of about 0.033, so each leg
                    // takes about 30 frames.
                    t = Mathf.MoveTowards(t, 1, Time.deltaTime / moveTime);
                    ApplyT(t);
                    yield return null;
                }

                //while going down
                while(t > 0)
                {
                    t = Mathf.MoveTowards(t, 0, Time.deltaTime / moveTime);
                    ApplyT(t);
                    yield return null;
                }
            } 
        }
    }
}
