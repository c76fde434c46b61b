/*
 * Tracks an enemy's health, spawning a drop and returning the enemy to the pool when health falls
 * to zero.
 */
using UnityEngine;

namespace TALRANIA.Game.Enemies
{
    public class EnemyHealth : MonoBehaviour
    {
        public Enemy Enemy { get; set; }

        [SerializeField]
        private GameObject dropPrefab;

        private float health;

        public void Heal(float health)
        {
            this.health = health;
        }

        public void Damage(float damage)
        {
            health -= damage;
            // Zero counts as death, so a hit for exactly the remaining health kills.
            if (health <= 0)
                Die();
        }

        private void Die()
        {
            // The drop takes the prefab's own rotation, not the enemy's.
            Instantiate(dropPrefab, transform.position, dropPrefab.transform.rotation);
            Enemy.OnDeath();
        }
    }
}
