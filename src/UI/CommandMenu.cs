/*
 * Enables a tower type's build button only while that type's scrap count covers its build cost.
 * Buttons are indexed by the TowerType's numeric value.
 */
using UnityEngine;
using UnityEngine.UI;
using TALRANIA.Game;

namespace TALRANIA.UI
{
    public class CommandMenu : MonoBehaviour
    {
        [SerializeField] private Button[] towerTypeSelectionButtons;
        [SerializeField] private TowerLevelManager towerLevelManager;

        public void OnScrapCountChange(TowerType type, int count)
        {
            towerTypeSelectionButtons[(int)type].interactable = count >= towerLevelManager.GetBuildCost(type);
        }
    }
}
