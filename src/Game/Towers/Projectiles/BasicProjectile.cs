/*
 * Flying projectile that deals the owning tower's current damage to the enemy it hits, then hands
 * itself back to the tower.
 */
using TALRANIA.Game.Enemies;
using UnityEngine;

namespace TALRANIA.Game.Towers.Projectiles
{
    public class BasicProjectile : PhysicalProjectile
    {
        public override void OnHitEnemy(Enemy enemy)
        {
            enemy.HealthComponent.Damage(parentTower.CurrentStats.damage);
            ReturnToTower();
        }
    }
}
