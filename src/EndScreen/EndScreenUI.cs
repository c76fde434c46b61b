using System.Collections;
#if UNITY_EDITOR
using UnityEditor;
#endif
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TALRANIA.EndScreen
{
    /// <summary>
    /// Buttons on the win and lose screens.
    /// </summary>
    public class EndScreenUI : MonoBehaviour
    {

        public void QuitGame()
        {
#if UNITY_EDITOR
            EditorApplication.isPlaying = false;
#else
            Application.Quit();
#endif
        }

        public void SwitchScene(string name)
        {
            TALRANIA.UI.TransitionScript.instance.CueTransition();
            StartCoroutine(Transition(name));
        }

        /// <summary>
        /// Waits one frame after the transition cue, then holds activation until loading reaches
        /// 0.9 and one more second passes, letting the transition play.
        /// </summary>
        IEnumerator Transition(string sceneName)
        {
            yield return null;

            AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(sceneName);
            asyncLoad.allowSceneActivation = false;

            while (!asyncLoad.isDone)
            {
                if (asyncLoad.progress >= 0.9f)
                {
                    yield return new WaitForSeconds(1);
                    asyncLoad.allowSceneActivation = true;
                }
                yield return null;
            }
        }

    }
}
