/*
 * Groups a count, two wait times and the enemy spawn instruction they apply to, editable in the
 * inspector.
 */
using UnityEngine;

namespace TALRANIA.Game.Enemies.WaveSpawning
{
    [System.Serializable]
    public class WaveSpawnInstruction
    {
        public int count;
        public float waitTimeBetweenEach;
        public float waitTimeAfter;

        public EnemySpawnInstruction enemySpawnInstruction;
    }
}
