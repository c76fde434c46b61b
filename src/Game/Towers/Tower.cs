using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TALRANIA.Game.Enemies;
using TALRANIA.Game.Towers.Projectiles;
using UnityEngine;
using Random = UnityEngine.Random;

namespace TALRANIA.Game.Towers
{
    /// <summary>
    /// Base tower: it fires a pooled projectile at the in-range enemy furthest along the track,
    /// then waits 1/rps seconds.
    /// </summary>
    public abstract class Tower : MonoBehaviour, ITileObject, IPausable
    {
        public TowerType type;
        [SerializeField] 
        private int projectilePoolSize;
        [SerializeField] 
        private GameObject projectilePrefab;
        [SerializeField] 
        private Transform projectileSpawnTransform;

        //All the projectiles of this tower, some might be active, some are back in the pool. 
        //List is used for efficient removal later from the pool
        private List<Projectile> activeProjectiles = new List<Projectile>();
        private Queue<Projectile> pooledProjectiles = new Queue<Projectile>();
        
        public Vector2Int Position { get; private set; }
        public TowerStats CurrentStats { get; private set; }

        //remaining reload time before the tower can fire again
        private float reloadCooldown;
        /// <summary>
        /// Exact equality works because Reload uses MoveTowards, which lands exactly on 0.
        /// </summary>
        private bool ReadyToFire => reloadCooldown == 0f;

        //for the tower firing sfx
        private AudioSource audioSource;
        
        public int level;

        #region Initialize, Pause..

        public void Pause()
        {
            // Stopping coroutines freezes the cooldown; disabling the tower stops Update from
            // firing.
            StopAllCoroutines(); //Stop all coroutines, which includes the reloading
            enabled = false;
        }

        public void Unpause()
        {
            // Reloading resumes only if the tower was mid-cooldown when paused.
            if(reloadCooldown > 0f)
                StartCoroutine(Reload());
            enabled = true;
        }

        public void WriteStats(TowerStats stats)
        {
            CurrentStats = stats;
        }

        #endregion

        public void ReturnProjectile(Projectile projectile)
        { //Returns the projectile to the pool
            activeProjectiles.Remove(projectile); //Remove it from the List of active projectiles

            projectile.Deactivate(); //Inactivate the pj
            pooledProjectiles.Enqueue(projectile); //Push it into the pool

            // The projectile is parented back to the tower so it is destroyed along with the
            // tower.
            projectile.transform.parent = transform; //Reset the parent transform
        }

        public virtual void OnTowerPlaced()
        {
            SpawnProjectiles();
        }

        public virtual void OnTowerDestroyed()
        { //Called when tower is destroyed
            foreach (Projectile pj in activeProjectiles)
                Destroy(pj.gameObject);

            foreach (Projectile pj in pooledProjectiles)
                Destroy(pj.gameObject);
        }

        public virtual void Initialize(Vector2Int position, TowerStats initialStats)
        {
            //Need this for TowerManager to check if a given position is already occupied
            Position = position;

            //get the audio source for getting SFX later
            audioSource = GetComponent<AudioSource>();

            //Store the initial data of tower stats
            WriteStats(initialStats);
            // Level 0 matches the level-1 asset at index 0 of the level list.
            level = 0;
        }

        public virtual void FireAt(Enemy enemy)
        {
            // An empty pool throws, so projectilePoolSize must cover every projectile that can be
            // in flight at once.
            if (pooledProjectiles.Count > 0)
            { 
                //Rotate the aiming direction towards target
                Vector2 direction = enemy.Position - Position;
                float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
                transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
                
                //play the sfx
                audioSource.Play();
                
                //Pop a projectile from the pool
                Projectile projectile = pooledProjectiles.Dequeue();
                //Move it to the active projectiles to keep track of all projectiles
                activeProjectiles.Add(projectile);
                //Set spawn position to the front of the tower
                projectile.transform.position = projectileSpawnTransform.position;
                //Unparent it so it moves with its own velocity
                projectile.transform.parent = null;
                projectile.FireAt(enemy);
                
                //Override reload cooldown
                reloadCooldown = 1f/CurrentStats.rps;
                // The Reload coroutine is restarted so that only one is counting down at a time.
                StopAllCoroutines();
                StartCoroutine(Reload());
            }
            else
                throw new Exception("No projectiles left in the pool. Increase poolsize!");
        }

        public int GetUpgradeCost()
        {
            return TowerLevelManager.Instance.GetUpgradeCost(type, level + 1);
        }

        private void Update()
        {
            if (ReadyToFire)
            { //The tower is not reloading, so we can find a target and fire
                Enemy target = GetClosestToPlayerEnemy();
                if (target != null)
                {  //Found a target
                    FireAt(target);
                }
            }
        }

        private void SpawnProjectiles()
        {
            for (int i = 0; i < projectilePoolSize; i++)
            {
                Projectile projectile = Instantiate(projectilePrefab, transform).GetComponent<Projectile>();
                projectile.Initialize(this);
                ReturnProjectile(projectile);
            }
        }

        private IEnumerator Reload()
        {
            while (reloadCooldown > 0f)
            {
                reloadCooldown = Mathf.MoveTowards(reloadCooldown, 0f, Time.deltaTime);
                yield return null;
            }
        }

        /// <summary>
        /// Filters all enemies into a new list which are in firing range
        /// </summary>
        private IEnumerable<Enemy> GetEnemiesInRange()
        {
            return EnemyManager.Instance.ActiveEnemies.Where(e => Vector2.Distance(e.Position, transform.position) < CurrentStats.range);
        }

        private Enemy GetClosestToPlayerEnemy()
        {
            IEnumerable<Enemy> enemies = GetEnemiesInRange();

            // Count() and OrderByDescending each re-run the distance filter.
            if (enemies.Count() > 0)
            { //We have found any in range
                //Order descending so that enemies with the highest progress don't get skipped
                IEnumerable<Enemy> orderedByMovement = enemies.OrderByDescending(e => e.Progress);
                return orderedByMovement.First(); //return first. They are ordered so First() = max
            }

            return null;
        }

        #region Input Methods

        public void UpgradeTower()
        {
            // Cost and stats are looked up at the next level. At the last level the cost is
            // 999999, so the upgrade is refused.
            int cost = TowerLevelManager.Instance.GetUpgradeCost(type, level + 1);
            if (ScrapManager.Instance.GetScrapCount(type) >= cost)
            {
                AudioManager.Instance.PlayUpgradeClip();

                ScrapManager.Instance.RemoveScrap(type, cost);
                level++;
                WriteStats(TowerLevelManager.Instance.GetTowerStats(type, level));
            }
        }

        #endregion
    }
}
