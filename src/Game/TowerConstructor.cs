/*
 * Caches one prefab and one level-1 stats object per TowerType at Initialize, then spawns towers
 * of whichever type was last selected. Both arrays are indexed by the enum's integer value. Assets
 * come from the Resources paths "TowerPrefabs/{Type}Tower" and "TowerLevels/{Type}/Level1". A
 * missing asset for any type throws, so Initialize fails before any tower can be placed, and
 * PlaceTowerAt needs Initialize to have run.
 */
using TALRANIA.Game.Towers;
using UnityEngine;

namespace TALRANIA.Game
{
    public class TowerConstructor : ManagerObject
    {
        private GameObject[] towerPrefabs;
        private TowerStats[] initialStats;

        public TowerType SelectedTowerType { get; private set; }

        #region Public Methods

        /// <summary>
        /// The int must match a declared TowerType value, since the cached arrays are sized by the
        /// enum's value count.
        /// </summary>
        public void SetConstructionTowerTypeWithIndex(int towerTypeIndex)
        {
            SetConstructionTowerType((TowerType)towerTypeIndex);
        }

        public void SetConstructionTowerType(TowerType towerType)
        {
            SelectedTowerType = towerType;
        }

        #endregion

        #region Initialize

        public override void Initialize()
        {
            LoadTowerPrefabs();
            LoadInitialStats();
        }

        private void LoadTowerPrefabs()
        {
            // Indexing by (int)type assumes the enum values run consecutively from zero.
            towerPrefabs = new GameObject[System.Enum.GetValues(typeof(TowerType)).Length];

            for (int i = 0; i < towerPrefabs.Length; i++)
            {
                TowerType type = (TowerType) i;
                // A type named X loads the prefab stored at TowerPrefabs/XTower.
                GameObject prefab = Resources.Load<GameObject>(string.Format("TowerPrefabs/{0}Tower", type));
                if (prefab != null)
                {
                    towerPrefabs[i] = prefab;
                }
                else
                    throw new System.Exception(string.Format("Could not find prefab for TowerType \"{0}\"!", type));
            }
        }

        private void LoadInitialStats()
        {
            System.Array towerTypes = System.Enum.GetValues(typeof(TowerType));
            initialStats = new TowerStats[towerTypes.Length];

            foreach (TowerType towerType in towerTypes)
            {
                TowerLevel level1 =
                    Resources.Load<TowerLevel>(string.Format("TowerLevels/{0}/Level1", towerType));
                if (level1 != null)
                {
                    initialStats[(int)towerType] = level1.stats;
                }
                else
                    throw new System.Exception(string.Format("There is not initial data for {0}!", towerType));
            }
        }

        #endregion

        /// <summary>
        /// Spawns a tower according to the SelectedTowerType at the specified tile position in the Map.
        /// </summary>
        public Tower PlaceTowerAt(Vector2Int position)
        {
            GameObject towerPrefab = towerPrefabs[(int) SelectedTowerType];
            // The tile coordinate is used directly as the world position, and the tower is
            // parented under this constructor.
            GameObject spawnedTowerObject = Instantiate(towerPrefab, 
                (Vector2) position, 
                Quaternion.identity, 
                this.transform);

            Tower newTower = spawnedTowerObject.GetComponent<Tower>();
            // TowerStats is a class, so every tower of a type starts out sharing this same cached
            // instance.
            newTower.Initialize(position, initialStats[(int) SelectedTowerType]);

            return newTower;
        }
    }
}
