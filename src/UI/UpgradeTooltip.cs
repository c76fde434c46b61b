/*
 * Builds the upgrade tooltip from TowerManager's selected tower before showing it. The header
 * names the target level and the upgrade cost in that tower type's scrap. The description shows
 * True or False for whether damage, range and rps rise at the next stats level. A tower must be
 * selected.
 */
using TALRANIA.Game;
using UnityEngine.EventSystems;

namespace TALRANIA.UI
{
    public class UpgradeTooltip : Tooltip
    {
        public override void OnPointerEnter(PointerEventData eventData)
        {
            var tm = TowerManager.Instance;

            // The header shows level + 2 while the stats below are read at level + 1. For example,
            // level 1 shows "Level 3" and compares against the stats for level 2.
            tooltipTextHeader = "Upgrade to Level " + (tm.SelectedTower.level + 2).ToString()
                                                    + " (" + tm.SelectedTower.GetUpgradeCost().ToString() 
                                                    + " " + tm.SelectedTower.type.ToString() + " Scrap)";
            var nextStats = TowerLevelManager.Instance.GetTowerStats(tm.SelectedTower.type, tm.SelectedTower.level + 1);
            // Each flag is a bool, so ToString prints "True" or "False"; a drop and no change both
            // print False.
            var damageChange = (nextStats.damage - tm.SelectedTower.CurrentStats.damage) > 0;
            var rangeChange = (nextStats.range - tm.SelectedTower.CurrentStats.range) > 0;
            var rpsChange = (nextStats.rps - tm.SelectedTower.CurrentStats.rps) > 0;

            tooltipTextDesc = "Stat Increase:\nDamage: " + damageChange.ToString() +
                                            "\nRange: " + rangeChange.ToString() +
                                              "\nRPS: " + rpsChange.ToString();

            base.OnPointerEnter(eventData);
        }
    }
}
