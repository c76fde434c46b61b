/*
 * Serializable set of a tower's combat values. Because it is a class, one instance can back
 * several towers at once by reference.
 */
namespace TALRANIA.Game.Towers
{
    [System.Serializable]
    public class TowerStats
    {
        public float damage;
        public float rps;
        public float range;
        public float specialStat;

        public TowerStats(float damage, float rps, float range, float specialStat)
        {
            this.damage = damage;
            this.rps = rps;
            this.range = range;
            this.specialStat = specialStat;
        }
    }
}
