/*
 * Pooled projectile lifecycle. Initialize binds it to its tower, and FireAt activates it and
 * starts its lifetime clock. A hit or an expired lifetime hands it back through the tower, which
 * calls Deactivate to hide it and move it to the tower. Subclasses decide what a hit does and
 * whether the hit ends the flight.
 */
using TALRANIA.Game.Enemies;
using UnityEngine;

namespace TALRANIA.Game.Towers.Projectiles
{
    /// <summary>
    /// Abstract Projectile class which uses the stats of the owning tower.
    /// </summary>
    public abstract class Projectile : MonoBehaviour
    {
        [SerializeField]
        protected TowerType projectileType;
        [SerializeField]
        private float timeToLive;

        protected Tower parentTower;
        private float fireTime;

        public abstract void OnHitEnemy(Enemy enemy);

        public virtual void Activate()
        {
            gameObject.SetActive(true);
            fireTime = Time.time;
        }

        public virtual void Deactivate()
        {
            gameObject.SetActive(false);
            // The parent tower must still exist here, since its position is read.
            transform.position = parentTower.transform.position; //After use of the object, set projectile to the tower
        }

        public virtual void Initialize(Tower tower)
        {
            this.parentTower = tower;
        }

        public virtual void FireAt(Enemy enemy)
        {
            Activate(); //Projectiles should be inactive by default
        }

        protected void ReturnToTower()
        {
            parentTower.ReturnProjectile(this);
        }

        protected virtual void OnTimeRunOut()
        {
            ReturnToTower();
        }

        protected virtual void Update()
        {
            // fireTime is set in Activate. With timeToLive 2 and a shot at time 10, OnTimeRunOut
            // runs on every frame from time 12 on until the projectile is hidden.
            if (Time.time - fireTime >= timeToLive)
                OnTimeRunOut();
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            // Every trigger this projectile enters is assumed to carry an EnemyMovement component,
            // whose Enemy is passed on.
            OnHitEnemy(collision.GetComponent<EnemyMovement>().Enemy);
        }
    }
}
