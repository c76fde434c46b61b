/*
 * Data on a collectible pickup: how much scrap it gives, and of which type.
 */
using UnityEngine; 

namespace TALRANIA.Game
{
    public class Scrap : MonoBehaviour
    {
        public int scrapAmount; 
        public TowerType scrapType; 
    }
}
