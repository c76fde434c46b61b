/*
 * Animates a slider and its percent label toward ten times the command center's level whenever
 * repair requirements change.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using TMPro;  

namespace TALRANIA.UI
{
    public class ProgressBar : MonoBehaviour
    {
        [SerializeField] private float sliderSpeed = 5f; 
        [SerializeField] private TextMeshProUGUI progressTextMesh;

        private Slider slider;

        void Start()
        {
            progressTextMesh.text = "Repaired: 0%/ 100%";
            slider = GetComponent<Slider>();
        }

        public void OnRepairRequirementsChange()
        {
            // The event can arrive before Start has run, so the slider is fetched here too.
            if (slider == null) slider = GetComponent<Slider>();
            // Example: Level 3 gives a target of 30.
            float commandCenterLevel = TALRANIA.Game.CommandCenter.CommandCenter.Instance.Level * 10; 
            // Stops any running animation so two coroutines don't pull the slider at once.
            StopAllCoroutines();
            StartCoroutine(SliderChange(commandCenterLevel));
        }

        IEnumerator SliderChange(float nextValue)
        {
            // The exact comparison ends the loop because MoveTowards lands exactly on the target.
            while(!(slider.value == nextValue))
            {
                slider.value = Mathf.MoveTowards(slider.value, nextValue, Time.deltaTime * sliderSpeed);
                progressTextMesh.text = "Repaired: " + Mathf.RoundToInt(slider.value).ToString() + "%/ 100%";
                yield return null; 
            }
        }
    }
}
