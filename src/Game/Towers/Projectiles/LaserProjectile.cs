/*
 * Stationary beam stretched along its local x axis in proportion to the tower's specialStat. It
 * damages each enemy it touches and stays active until its lifetime expires.
 */
using TALRANIA.Game.Enemies;
using UnityEngine;

namespace TALRANIA.Game.Towers.Projectiles
{
    public class LaserProjectile : Projectile
    {
        public override void FireAt(Enemy enemy)
        {
            base.FireAt(enemy);
            transform.localScale = new Vector3(parentTower.CurrentStats.specialStat*32f, 1f, 1f); //32f is the global pixels per unit
        }

        public override void OnHitEnemy(Enemy enemy)
        {
            enemy.HealthComponent.Damage(parentTower.CurrentStats.damage);
        }
    }
}
