/*
 * Shows the four scrap amounts a repair needs, tints an icon red when the player has too little of
 * that type, and enables the repair button only when all four are met. It refreshes when
 * requirements change, and on any scrap change once requirements are known.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using TALRANIA.Game;
using TALRANIA.Game.CommandCenter;

namespace TALRANIA.UI
{
    public class RequirementDisplay : MonoBehaviour
    {
        [SerializeField] private Color redColor;
        [SerializeField] private Image[] icons;
        [SerializeField] private TextMeshProUGUI[] countTexts;
        [SerializeField] private Button repairButton;

        private RepairRequirement requirements;

        public void OnScrapCountChanged(TowerType type, int amount)
        {
            // Scrap changes are ignored until the first requirements arrive.
            if (requirements != null) UpdateUI();
        }

        public void OnRepairRequirementsChanged(RepairRequirement requirements)
        {
            this.requirements = requirements;
            UpdateUI();
        }

        private void UpdateUI()
        {
            bool canRepair = true;

            // Indexes 0–3 are cast to TowerType, so icons, countTexts and scrapCounts each need
            // four entries in enum order.
            for (int i = 0; i < 4; i++)
            {
                bool hasRequired = ScrapManager.Instance.GetScrapCount((TowerType)i) >= requirements.scrapCounts[i];
                icons[i].color = hasRequired ? Color.white :  redColor;
                countTexts[i].text = requirements.scrapCounts[i].ToString();

                if (!hasRequired) canRepair = false;
            }

            repairButton.interactable = canRepair;
        }
    }
}
