/*
 * Locks the start-wave button and hides its label while a wave runs; any other game state
 * re-enables both.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TALRANIA.UI
{
    public class Deactivation : MonoBehaviour
    {
        [SerializeField] private Button startWaveButton;
        [SerializeField] private GameObject startText;
        
        public void SwitchButton(GameState gameState)
        {
            // Only WaveInProgress locks; every other GameState counts as ready to start.
            if(gameState == GameState.WaveInProgress)
            {
                startWaveButton.interactable = false;
                startText.SetActive(false);
            }
            else
            {
                startWaveButton.interactable = true;
                startText.SetActive(true);
            }
        }
    }
}
