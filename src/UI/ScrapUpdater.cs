/*
 * Writes a scrap total into the text for its tower type. The (TowerType, int) parameters match
 * ScrapManager's onScrapCountChanged event.
 */
using UnityEngine;
using TMPro; 
using TALRANIA.Game; 

namespace TALRANIA.UI
{
    public class ScrapUpdater : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI basicText; 
        [SerializeField] private TextMeshProUGUI laserText; 
        [SerializeField] private TextMeshProUGUI bombText;
        [SerializeField] private TextMeshProUGUI oilText; 

        public void UpdateResource(TowerType type, int value)
        {
            // Only these four types have a text; any other TowerType value falls through the
            // switch and changes nothing.
            switch (type)
            {
                case TowerType.Basic:
                    basicText.text = value.ToString(); 
                    break; 
                case TowerType.Laser:
                    laserText.text = value.ToString(); 
                    break; 
                case TowerType.Bomb:
                    bombText.text = value.ToString();
                    break;
                case TowerType.Oil:
                    oilText.text = value.ToString(); 
                    break; 
            }
        }
    }
}
