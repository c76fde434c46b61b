/*
 * Loads every TowerLevel asset under "TowerLevels/{Type}/" into a per-type array at Initialize and
 * answers cost and stats queries by level index. Index 0 gives the build cost. Indices past the
 * end return fixed fallbacks instead of throwing. A level is simply a position in the array that
 * Resources.LoadAll returns.
 */
using System.Collections.Generic;
using TALRANIA.Game.Towers;
using UnityEngine;

namespace TALRANIA.Game
{
    public class TowerLevelManager : ManagerObject
    {
        public static TowerLevelManager Instance;

        private Dictionary<TowerType, TowerLevel[]> towerLevels = new Dictionary<TowerType, TowerLevel[]>();

        public override void Initialize()
        {
            Instance = this;
            LoadTowerLevels();
        }

        public int GetTowerLevelCount(TowerType towerType)
        {
            return towerLevels[towerType].Length;
        }

        public int GetBuildCost(TowerType towerType)
        {
            return towerLevels[towerType][0].cost;
        }

        /// <summary>
        /// With 3 levels loaded, asking for level 3 fails the check and gets the fallback 999999.
        /// </summary>
        public int GetUpgradeCost(TowerType towerType, int level)
        {
            if (level < towerLevels[towerType].Length)
            {
                return towerLevels[towerType][level].cost;
            }

            return 999999;
        }

        public TowerStats GetTowerStats(TowerType towerType, int level)
        {
            // Past the last level, the result is a new all-zero stats object.
            if (level >= towerLevels[towerType].Length)
            {
                return new TowerStats(0, 0, 0, 0);
            }

            return towerLevels[towerType][level].stats;
        }

        private void LoadTowerLevels()
        {
            foreach (TowerType towerType in System.Enum.GetValues(typeof(TowerType)))
            {
                TowerLevel[] levels = Resources.LoadAll<TowerLevel>(string.Format("TowerLevels/{0}/", towerType));
                // Dictionary.Add throws on a duplicate key, so LoadTowerLevels can run only once
                // per manager.
                towerLevels.Add(towerType, levels);
            }
        }

    }
}
