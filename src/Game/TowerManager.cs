using TALRANIA.Game.Towers;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.Events;

namespace TALRANIA.Game
{
    /// <summary>
    /// Tracks placed towers and routes tile clicks into select, deselect or build.
    /// </summary>
    public class TowerManager : ManagerObject
    {
        [System.Serializable]
        public class TowerEvent : UnityEvent<Tower> { }

        public TowerEvent onTowerSelected;
        public TowerEvent onTowerDeselected;
        public TowerEvent onTowerBuilt;
        public TowerEvent onTowerDestroyed;

        [SerializeField] 
        private TowerConstructor towerConstructor;
        [SerializeField]
        private MapManager mapManager;
        [SerializeField]
        private TimeManager timeManager;
        [SerializeField]
        private ScrapManager scrapManager;
        [SerializeField]
        private TowerLevelManager towerLevelManager;


        public Tower SelectedTower { get;  private set; }
        public static TowerManager Instance { get; private set; }

        private List<Tower> towers = new List<Tower>();

        public override void Initialize()
        {
            Instance = this;
            SelectTower(null);
        }

        public void OnTileClicked(int button, Vector2Int position)
        { //Gets called whenever a tile in the map is clicked with any mouse button
            Tower towerAtPosition = GetTowerAtPosition(position);

            if (towerAtPosition != null)
            { //There is a tower on this tile
                SelectTower(towerAtPosition);
            }
            else
            { //There is no tower on this tile
                if (SelectedTower != null)//already have tower selected. Click elsewhere as escape.
                    SelectTower(null);
                else
                {
                    TowerType typeToBuild = towerConstructor.SelectedTowerType;
                    // Affordability is checked per tower type, since scrap is counted per type.
                    if (scrapManager.GetScrapCount(typeToBuild) >= towerLevelManager.GetBuildCost(typeToBuild))
                    { //We can afford it
                        // Scrap is only removed once placement is confirmed, so a blocked tile
                        // costs nothing.
                        if (mapManager.CanPlaceTowerAt(position))
                        { //Position is within map bounds and not on the track
                            scrapManager.RemoveScrap(typeToBuild, towerLevelManager.GetBuildCost(typeToBuild));
                            PlaceNewTower(position);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The refund is half the build cost, rounded down; for example, a cost of 15 refunds 7.
        /// Upgrade spending is not refunded.
        /// </summary>
        public void DestroySelectedTower()
        { //Destroys the tower and refunds half of the build cost
            if (SelectedTower != null)
            {
                int refund = (int) (towerLevelManager.GetBuildCost(SelectedTower.type)/2f);
                scrapManager.AddScrap(SelectedTower.type, refund);

                // The tower is unsubscribed from pause and removed from the list before it is
                // destroyed, so no pause event reaches it afterwards.
                timeManager.UnsubscribePausable(SelectedTower);
                towers.Remove(SelectedTower);
                SelectedTower.OnTowerDestroyed();
                onTowerDestroyed.Invoke(SelectedTower);
                Destroy(SelectedTower.gameObject);

                SelectTower(null);
            }
            else
            {
                // Calling this with no tower selected throws.
                throw new System.Exception("No tower is selected! Can't delete!");
            }
        }

        public Tower GetTowerAtPosition(Vector2Int position)
        {
            return towers.Where(t => t.Position == position).FirstOrDefault();
        }

        /// <summary>
        /// onTowerSelected is also invoked with null when deselecting, so listeners must handle a
        /// null tower.
        /// </summary>
        private void SelectTower(Tower tower)
        {
            if (SelectedTower != null)
                onTowerDeselected.Invoke(SelectedTower);
            SelectedTower = tower;
            onTowerSelected.Invoke(tower);
        }

        /// <summary>
        /// Spawns a new Tower into the scene at the specified position.
        /// TowerType is determined by TowerConstructor.
        /// Tower is automatically subscribed to the TimeManager.
        /// </summary>
        private void PlaceNewTower(Vector2Int position)
        {
            // OnTowerPlaced fills the projectile pool before the tower is added to the list and
            // can fire.
            Tower newTower = towerConstructor.PlaceTowerAt(position);
            newTower.OnTowerPlaced();
            onTowerBuilt.Invoke(newTower);

            //Add it to the array for easy access
            towers.Add(newTower);

            //Subscribe the Tower to the timemanager, so it can pause and unpause itself
            timeManager.SubscribePausable(newTower);
        }

        public void UpgradeSelected()
        {
            if (SelectedTower != null)
            {
                SelectedTower.UpgradeTower();
            }
        }

        public int GetUpgradeCostSelected()
        {
            if (SelectedTower != null)
            {
                return SelectedTower.GetUpgradeCost();
            }
            return 0;
        }

        
    }
}
