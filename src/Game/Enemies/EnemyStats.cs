/*
 * Health and speed written to an enemy when it is spawned.
 */
namespace TALRANIA.Game.Enemies
{
    [System.Serializable]
    public struct EnemyStats
    {
        public float health;
        public float speed;
    }
}
