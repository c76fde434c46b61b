/*
 * Ordered list of spawn instructions that makes up one wave.
 */
namespace TALRANIA.Game.Enemies.WaveSpawning
{
    [System.Serializable]
    public class WaveSpawnScript
    {
        public WaveSpawnInstruction[] instructions;
    }
}
