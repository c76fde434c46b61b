/*
 * Wraps one pooled enemy GameObject and links its health and movement components back to it.
 * Activate shows the object. Deactivate hides it and clears its slow effect and track progress, so
 * a reused enemy starts clean at the start of the track. Death, from either component, goes
 * through OnDeath back to the enemy pool. Pausing reaches the movement component only.
 */
using UnityEngine;

namespace TALRANIA.Game.Enemies
{
    public class Enemy : IPausable
    {
        public float Progress => MovementComponent.Progress;

        public Vector2 Position
        {
            get => GameObject.transform.position;
            private set => GameObject.transform.position = value;
        }
        public TowerType Type { get; private set; }

        public GameObject GameObject { get; private set; }
        public EnemyHealth HealthComponent { get; private set; }
        public EnemyMovement MovementComponent { get; private set; }

        public Enemy(GameObject gameObject, TowerType type)
        {
            GameObject = gameObject;
            Type = type;

            HealthComponent = GameObject.GetComponent<EnemyHealth>();
            MovementComponent = GameObject.GetComponent<EnemyMovement>();

            // Both components call back through this reference on death.
            HealthComponent.Enemy = this;
            MovementComponent.Enemy = this;
        }

        public void Activate()
        {
            GameObject.SetActive(true);
        }

        public void Deactivate()
        {
            GameObject.SetActive(false);
            MovementComponent.RemoveSlowEffect();
            MovementComponent.ResetProgress();
        }

        public void OnDeath() 
        {
            EnemyManager.Instance.ReturnToPool(this);
        }

        public void Pause()
        {
            MovementComponent.Pause();
        }

        public void Unpause()
        {
            MovementComponent.Unpause();
        }

        /// <summary>
        /// Heal sets health outright rather than adding to it, so this also resets a reused enemy
        /// to full health.
        /// </summary>
        public void WriteStats(EnemyStats stats)
        {
            MovementComponent.BaseSpeed = stats.speed;
            HealthComponent.Heal(stats.health);
        }
    }
}
