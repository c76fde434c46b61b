using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections; 

#if UNITY_EDITOR
using UnityEditor;
#endif

namespace TALRANIA.TitleScreen
{
    public class TitleUIManager : MonoBehaviour
    {
        [SerializeField] private GameObject[] menues;
        [SerializeField] private Animator animator;

        public void StartGame()
        {
            // The scene name must be listed in the build settings for the load to succeed.
            StartCoroutine(Transition("GameScene"));
        }

        public void QuitGame()
        {
#if UNITY_EDITOR
            EditorApplication.isPlaying = false;
#else
            Application.Quit();
#endif
        }

        public void SwitchMenu(int index)
        {
            for (int i = 0; i < menues.Length; i++)
            {
                if (i == index)
                {
                    menues[i].SetActive(true);
                }
                else
                {
                    menues[i].SetActive(false);
                }
            }
        }

        IEnumerator Transition(string sceneName)
        {
            // let the transition animaiton play a little bit
            yield return null;
            
            AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(sceneName);

            asyncLoad.allowSceneActivation = false;

            while (!asyncLoad.isDone)
            {
                // Activation is held back, so progress stops at 0.9 until the one-second wait
                // ends.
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
