/*
 * Editor-created asset holding the cost and stats for one level of one tower type, loaded from
 * Resources by the tower managers.
 */
using UnityEngine;

namespace TALRANIA.Game.Towers
{
    [CreateAssetMenu(fileName = "new TowerLevel", menuName = "TowerLevel")]
    public class TowerLevel : ScriptableObject
    {
        public int cost;
        public TowerType type;
        public TowerStats stats;
    }
}
