/*
 * Scrap cost of one repair, one count per tower type.
 */
namespace TALRANIA.Game.CommandCenter
{
    [System.Serializable]
    public class RepairRequirement
    {
        public int[] scrapCounts;
    }
}
