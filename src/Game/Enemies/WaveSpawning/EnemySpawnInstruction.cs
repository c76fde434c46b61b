/*
 * Pairs an enemy type with the stats it spawns with.
 */
namespace TALRANIA.Game.Enemies.WaveSpawning
{
    [System.Serializable]
    public class EnemySpawnInstruction
    {
        public TowerType type;
        public EnemyStats stats;
    }
}
