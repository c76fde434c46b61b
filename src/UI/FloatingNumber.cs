/*
 * Spawns a cost label at the mouse position under the given UI parent and destroys it after
 * floatingTime seconds. Positive costs get a plus sign, negative ones show their own minus, and
 * zero keeps the prefab's text.
 */
using System.Collections;
using TALRANIA.Game.Towers;
using TMPro;
using UnityEngine;

namespace TALRANIA.UI
{
    public class FloatingNumber : MonoBehaviour
    {
        [SerializeField] private float floatingTime = 2f;
        [SerializeField] private TextMeshProUGUI floatingTextPrefab;
        [SerializeField] private Transform transformUI;

        public void SpawnNumber(TowerLevel tower)
        {
            int moneyValue = tower.cost;
            Vector2 pos = Input.mousePosition;
            var floatingText = Instantiate(floatingTextPrefab, pos, Quaternion.identity, transformUI);

            if (moneyValue > 0)
            {
                floatingText.text = "+" + moneyValue;
            }
            else if (moneyValue < 0)
            {
                floatingText.text = moneyValue + "";
            }

            StartCoroutine(Floating(floatingTime, floatingText.gameObject.transform));
        }

        IEnumerator Floating(float floatingTime, Transform textPos)
        {
            // WaitForSeconds uses scaled time, so the countdown halts while Time.timeScale is
            // zero.
            yield return new WaitForSeconds(floatingTime);
            Destroy(textPos.gameObject);
        }
    }


}
