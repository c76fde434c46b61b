using UnityEngine;
using TMPro;
using TALRANIA.Game.Towers;
using System.Collections;
using UnityEngine.SceneManagement;

#if UNITY_EDITOR
using UnityEditor;
#endif
namespace TALRANIA.UI
{
    public class UIManager : MonoBehaviour
    {
        [SerializeField] private GameObject[] menues;
        [SerializeField] private TextMeshProUGUI towerType;
        [SerializeField] private TextMeshProUGUI towerInfo;
        [SerializeField] private Transform selectionArrow;
        [SerializeField] private Selection selectionScript;

        public void OnSelectTower(Tower selectedTower)
        {
            selectionScript.SelectTower(selectedTower);

            if(selectedTower != null)
            {
                SwitchMenu(1);
                // Puts the arrow 0.45 units above the selected tower's tile.
                selectionArrow.position = new Vector3(selectedTower.Position.x, selectedTower.Position.y + 0.45f);
                towerType.text = selectedTower.type.ToString();
                towerInfo.text = "Damage: " + selectedTower.CurrentStats.damage
                    + "\nRange: " + selectedTower.CurrentStats.range  
                    + "\nRPS: " + selectedTower.CurrentStats.rps 
                    + "\nSpecial: " + selectedTower.CurrentStats.specialStat;
            }
            else
            {
                SwitchMenu(0);
            }
        }

        /// <summary>
        /// An index outside the array hides every menu.
        /// </summary>
        public void SwitchMenu(int index)
        {
            for (int i = 0; i < menues.Length; i++)
            {
                if(i == index)
                {
                    menues[i].SetActive(true);
                }
                else
                {
                    menues[i].SetActive(false);
                }
            }
        }

        public void SwitchScene(string name)
        {
            // The transition animation is started before loading begins.
            TransitionScript.instance.CueTransition();
            StartCoroutine(Transition(name));
        }

        public void QuitGame()
        {
#if UNITY_EDITOR
            EditorApplication.isPlaying = false;
#else
            Application.Quit();
#endif
        }

        IEnumerator Transition(string sceneName)
        {
            // let the transition animaiton play a little bit
            yield return null;
            
            AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(sceneName);

            // Holding activation keeps the old scene up until the delay below has passed.
            asyncLoad.allowSceneActivation = false;

            while (!asyncLoad.isDone)
            {
                // With activation held, progress stops at 0.9, which marks loading as finished.
                if (asyncLoad.progress >= 0.9f)
                {
                    // Gives the transition animation another second before the new scene appears.
                    yield return new WaitForSeconds(1);
                    asyncLoad.allowSceneActivation = true;
                }

                yield return null;
            }
        }
    }
}
