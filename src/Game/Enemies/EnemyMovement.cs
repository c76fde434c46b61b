/*
 * Moves an enemy along the track each frame and handles the oil slow effect. Update asks
 * TrackManager to advance Progress at the current speed, then places and rotates the enemy at the
 * matching track point. Reaching progress 1 damages the command center and sends the enemy back to
 * the pool. Pausing disables the component, which stops Update. Slow effects replace each other
 * rather than stacking.
 */
using System.Collections;
using UnityEngine;

namespace TALRANIA.Game.Enemies
{
    public class EnemyMovement : MonoBehaviour, IPausable
    {
        public float BaseSpeed { get; set; }

        public float Progress { get; private set; }

        public Enemy Enemy { get; set; }
        
        [SerializeField] private Color oiledColor;
        [SerializeField] private SpriteRenderer sRenderer;

        float slowMultiplier = 1f;
        /// <summary>
        /// For example, base speed 2 under a 0.5 slow gives 1.
        /// </summary>
        float Speed => BaseSpeed * slowMultiplier;

        public void Pause()
        {
            // Disabling stops Update but not coroutines, so a running slow timer keeps counting
            // while paused.
            enabled = false;
        }

        public void Unpause()
        {
            enabled = true;
        }

        public void ResetProgress()
        {
            Progress = 0f;
            ApplyProgress();
        }

        public void ApplySlowEffect(float slowMultiplier, float slowTime)
        {
            this.slowMultiplier = slowMultiplier;
            sRenderer.color = oiledColor;
            // Cancels any earlier timer so the new slow time counts from now.
            StopAllCoroutines();
            StartCoroutine(WaitAndRemoveSlowEffect(slowTime));
        }

        public void RemoveSlowEffect()
        {
            // Stops the pending timer so a later call cannot clear a slow applied afterwards.
            StopAllCoroutines();
            slowMultiplier = 1f;
            sRenderer.color = Color.white;
        }

        private void Update()
        {
            Progress = TrackManager.Instance.IncreaseProgress(Progress, Speed);
            ApplyProgress();
            // Relies on IncreaseProgress returning exactly 1 at the track's end.
            if (Progress == 1f)
            {
                CommandCenter.CommandCenter.Instance.TakeDamage();
                Enemy.OnDeath();
            }
        }

        private void RotateToDirection(Direction nextPositionDirection)
        {
            var euler = Vector3.zero;
            // Angles are counterclockwise about z: Right is 90, Up 180 and Left 270 from the Down
            // orientation at 0.
            switch (nextPositionDirection)
            {
                case Direction.Down:
                    euler.z = 0;
                    break;
                case Direction.Left:
                    euler.z = 270;
                    break;
                case Direction.Right:
                    euler.z = 90;
                    break;
                case Direction.Up:
                    euler.z = 180;
                    break;
            }

            transform.rotation = Quaternion.Euler(euler);
        }

        private void ApplyProgress()
        {
            var trackPoint = TrackManager.Instance.LerpTrack(Progress);
            transform.position = trackPoint.WorldPosition;
            RotateToDirection(trackPoint.Direction);
        }

        private IEnumerator WaitAndRemoveSlowEffect(float slowTime)
        {
            yield return new WaitForSeconds(slowTime);
            RemoveSlowEffect();
        }
    }
}
