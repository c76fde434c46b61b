/*
 * Pools enemies per TowerType and spawns waves from their scripted instructions. Initialize builds
 * one queue per enum value and fills it with poolSize inactive Enemy wrappers around prefab
 * clones, each subscribed to the TimeManager. SpawnWave runs a coroutine that dequeues, sets stats
 * on and activates enemies with timed gaps, and ReturnToPool puts defeated ones back. When nothing
 * is left alive and spawning is over, lastEnemyDisappearedEvent fires and the wave audio stops.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TALRANIA.Game.Enemies;
using TALRANIA.Game.Enemies.WaveSpawning;
using UnityEngine;
using UnityEngine.Events;

namespace TALRANIA.Game
{
    public class EnemyManager : ManagerObject
    {
        public static EnemyManager Instance { get; private set; }
        public List<Enemy> ActiveEnemies { get; private set; } = new List<Enemy>();
        public bool IsSpawning { get; private set; }
        public UnityEvent lastEnemyDisappearedEvent;
        [SerializeField]
        private int poolSize;
        [SerializeField] AudioSource _audioSource;

        public override void Initialize()
        {
            // Only the first instance becomes Instance, but every instance still builds its own
            // pools.
            if (Instance == null) Instance = this;
            CreateEnemyPools();
        }
        public void SpawnWave(Wave wave)
        {
            // Cancels any spawn coroutine still running from an earlier call before the new wave
            // begins.
            StopAllCoroutines();
            _audioSource.Play();
            StartCoroutine(SpawnEnemies(wave));
        }

        public void ReturnToPool(Enemy enemy)
        {
            enemy.Deactivate();
            // The enemy's Type picks the queue it returns to.
            enemyPools[enemy.Type].Enqueue(enemy);
            ActiveEnemies.Remove(enemy);

            // IsSpawning must also be false, so an empty field in the pause between spawns doesn't
            // end the wave early.
            if(ActiveEnemies.Count == 0 && !IsSpawning)
            {
                lastEnemyDisappearedEvent.Invoke();
                _audioSource.Stop();
            }

        }

        private void CreateEnemyPools()
        {
            // Enemy kinds follow the TowerType values. Each prefab loads from a path like
            // "EnemyPrefabs/BasicEnemy" for Basic.
            foreach (TowerType enemyType in Enum.GetValues(typeof(TowerType)))
            {
                enemyPools[enemyType] = new Queue<Enemy>();

                var prefab = LoadEnemyPrefab(enemyType);

                for (var i = 0; i < poolSize; i++)
                {
                    var clone = Instantiate(prefab, transform);
                    var enemyScript = new Enemy(clone, enemyType);
                    TimeManager.Instance.SubscribePausable(enemyScript);
                    enemyScript.Deactivate();

                    enemyPools[enemyScript.Type].Enqueue(enemyScript);
                }
            }
        }

        private Enemy SpawnEnemyOfType(TowerType enemyType)
        {
            // Dequeue throws InvalidOperationException on an empty queue, so at most poolSize
            // enemies of one type can be active at once.
            var enemy = enemyPools[enemyType].Dequeue();
            ActiveEnemies.Add(enemy);
            return enemy;
        }

        private GameObject LoadEnemyPrefab(TowerType enemyType)
        {
            return Resources.Load<GameObject>(string.Format("EnemyPrefabs/{0}Enemy", enemyType));
        }

        private IEnumerator SpawnEnemies(Wave wave)
        {
            IsSpawning = true;
            var script = wave.script;

            foreach (var instruction in script.instructions)
            {
                for (var i = 0; i < instruction.count; i++)
                {
                    var enemy = SpawnEnemyOfType(instruction.enemySpawnInstruction.type);
                    enemy.WriteStats(instruction.enemySpawnInstruction.stats);
                    enemy.Activate();

                    // No gap follows the last enemy of a group; waitTimeAfter is used instead. For
                    // example, count 3, a 1 s gap and 2 s after spawn at 0, 1 and 2 s, and the
                    // next instruction starts at 4 s.
                    if (i < instruction.count - 1)
                    {
                        yield return new WaitForSeconds(instruction.waitTimeBetweenEach);
                    }
                }

                yield return new WaitForSeconds(instruction.waitTimeAfter);
            }
            // If every enemy died during the final waits, ReturnToPool skipped the event because
            // IsSpawning was still true; the check below covers that case.
            IsSpawning = false;
            // gibt es keine weiteren gegner der aktuellen welle, kann die nächste gestartet werden
            if (ActiveEnemies.Count == 0)
            {
                lastEnemyDisappearedEvent.Invoke();
                _audioSource.Stop();
            }
        }

        /// <summary>
        /// One queue of inactive enemies per type, filled by CreateEnemyPools.
        /// </summary>
        private Dictionary<TowerType, Queue<Enemy>> enemyPools = new Dictionary<TowerType, Queue<Enemy>>();
    }
}
