/*
 * Base for projectiles that fly on a Rigidbody2D. Firing turns the sprite and sets the velocity
 * straight at the enemy's position at that moment, at the configured speed. Deactivate zeroes the
 * velocity before hiding, so a reused projectile starts without leftover motion.
 */
using TALRANIA.Game.Enemies;
using UnityEngine;

namespace TALRANIA.Game.Towers.Projectiles
{
    public abstract class PhysicalProjectile : Projectile
    {
        [SerializeField]
        protected float speed;

        [SerializeField]
        protected Rigidbody2D rb;

        public override void FireAt(Enemy enemy)
        {
            base.FireAt(enemy);

            Vector2 direction = (enemy.Position - (Vector2) transform.position).normalized;

            //Turn the projectile towards the enemy
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);

            rb.velocity = direction * speed;
        }

        public override void Deactivate()
        {
            rb.velocity = Vector2.zero;
            base.Deactivate();
        }
    }
}
