/*
 * Decides tower placement: a tile is free only when it is off the track and holds no tower.
 * Initialize does nothing.
 */
using UnityEngine;

namespace TALRANIA.Game
{
    public class MapManager : ManagerObject
    {
        [SerializeField] private TrackManager trackManager;
        [SerializeField] private TowerManager towerManager;

        public override void Initialize()
        {
        }

        public bool CanPlaceTowerAt(Vector2Int position)
        {
            return !trackManager.PositionIsOnTrack(position) && towerManager.GetTowerAtPosition(position) == null;
        }
    }
}
