/*
 * Keeps a scrap count per TowerType and reports each change through onScrapCountChanged with the
 * new total. Initialize must run before any other call, because it fills the dictionary from
 * startScrapValues in enum order and broadcasts the starting totals. Left clicks collect every
 * collider on layer 10 within collectionRadius of the clicked integer point, crediting its Scrap
 * and destroying it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TALRANIA.Game
{
    public class ScrapManager : ManagerObject
    {
        [System.Serializable]
        public class ScrapEvent : UnityEngine.Events.UnityEvent<TowerType, int> { }
        public static ScrapManager Instance { get; private set; }
        public ScrapEvent onScrapCountChanged;
        [SerializeField] private int[] startScrapValues;
        [SerializeField] private float collectionRadius = 0.1f;

        private Dictionary<TowerType, int> scrapCounts = new Dictionary<TowerType, int>();

        public void AddScrap(TowerType type, int amount)
        {
            // The type must already be a key. Neither this method nor RemoveScrap checks the
            // amount or the resulting total.
            scrapCounts[type] += amount;
            onScrapCountChanged.Invoke(type, scrapCounts[type]); 
        }

        public void RemoveScrap(TowerType type, int amount)
        {
            scrapCounts[type] -= amount;
            onScrapCountChanged.Invoke(type, scrapCounts[type]);
        }

        public void OnClick(int mouseButton, Vector2Int mousePosition)
        {
            if(mouseButton == 0)
            {
                // The mask 1 << 10 matches only layer 10. The integer click position becomes a
                // Vector2, so the circle is centered on whole coordinates.
                var hits = Physics2D.OverlapCircleAll(mousePosition, collectionRadius, 1 << 10);

                foreach (var hit in hits)
                {
                    var scrapScript = hit.GetComponent<Scrap>();

                    AddScrap(scrapScript.scrapType, scrapScript.scrapAmount);
                    Destroy(scrapScript.gameObject);
                }
                 
            }
        }

        public int GetScrapCount(TowerType type)
        {
            return scrapCounts[type];
        }

        public override void Initialize()
        {
            if (Instance == null) Instance = this;
            else throw new System.Exception("There is already an instance of ScrapManager!");

            var typeValues = Enum.GetValues(typeof(TowerType));

            for(int i = 0; i < typeValues.Length; i++)
            {
                var currentScrapType = (TowerType)typeValues.GetValue(i);

                // startScrapValues is read by enum position, so it needs at least as many entries
                // as TowerType has values, in declaration order.
                scrapCounts.Add(currentScrapType, startScrapValues[i]);
                onScrapCountChanged.Invoke(currentScrapType, scrapCounts[currentScrapType]);
            }
        }

        /// <summary>
        /// Takes the whole amount from the first type, in enum order, that has enough, and never
        /// splits it across types. Example: with Basic 2 and Laser 5, amount 3 leaves Laser at 2.
        /// Returns false and changes nothing if no type qualifies.
        /// </summary>
        public bool SubtractAmount(int amount)
        {
            foreach (TowerType resourceType in Enum.GetValues(typeof(TowerType)))
            {
                if (scrapCounts[resourceType] >= amount) 
                {
                    RemoveScrap(resourceType, amount);
                    return true;
                }
            }
            return false;   
        }
    }
}
