/*
 * Passes the tower's specialStat and slowTime to the slow effect of the enemy it hits, then
 * returns to its tower in every case.
 */
using TALRANIA.Game.Enemies;
using UnityEngine;

namespace TALRANIA.Game.Towers.Projectiles
{
    public class OilProjectile : PhysicalProjectile
    {
        [SerializeField]
        private float slowTime;

        public override void OnHitEnemy(Enemy enemy)
        {
            if (enemy.MovementComponent.gameObject.activeInHierarchy) //Does not slow down dead enemies
                enemy.MovementComponent.ApplySlowEffect(parentTower.CurrentStats.specialStat, slowTime);
            ReturnToTower();
        }
    }
}
