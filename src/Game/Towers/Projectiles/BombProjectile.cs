/*
 * Homing bomb that turns its heading toward its target enemy each frame. It explodes on contact or
 * when its lifetime ends. The explosion damages every enemy collider within the tower's
 * specialStat radius, not only the enemy that was hit. Afterwards the bomb returns to its tower.
 */
using TALRANIA.Game.Enemies;
using UnityEngine;
using TMPro;

namespace TALRANIA.Game.Towers.Projectiles
{
    public class BombProjectile : PhysicalProjectile
    {
        [SerializeField] 
        private float rotationSpeed;
        [SerializeField] 
        private GameObject explosionPrefab;

        private Enemy target;
        
        public override void FireAt(Enemy enemy)
        {
            base.FireAt(enemy);
            // base.FireAt has already aimed the first velocity, and the stored target lets later
            // frames change the heading.
            target = enemy;
        }

        public override void OnHitEnemy(Enemy enemy)
        {
            Explode();
        }

        protected override void Update()
        {
            base.Update();

            //Wiggle towards the enemy target if it is still alive
            if (target != null && target.MovementComponent.gameObject.activeInHierarchy)
            {
                Vector2 direction = (target.Position - (Vector2)transform.position).normalized;
                float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
                Quaternion newRotation = Quaternion.AngleAxis(angle, Vector3.forward);
                // RotateTowards caps the turn at rotationSpeed degrees per second. For example,
                // 180 at 60 fps allows at most 3 degrees per frame, which gives a curved path.
                transform.rotation =
                    Quaternion.RotateTowards(transform.rotation, newRotation, rotationSpeed * Time.deltaTime);
            }

            // Velocity is rebuilt from the current facing every frame, so the bomb keeps flying
            // straight once its target is gone.
            rb.velocity = transform.right.normalized * speed;
        }

        protected override void OnTimeRunOut()
        {
            Explode();
        }

        /// <summary>
        /// Spawns the explosion effect.
        /// Deals damage to enemies in the range, returns itself to the tower.
        /// </summary>
        private void Explode()
        {
            Instantiate(explosionPrefab, transform.position, explosionPrefab.transform.rotation);

            //Check for all colliders in the area
            Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, parentTower.CurrentStats.specialStat, 1 << 8);
            foreach (Collider2D col in colliders)
            {
                col.GetComponent<EnemyHealth>().Damage(parentTower.CurrentStats.damage);
            }

            ReturnToTower();
        }
    }
}
