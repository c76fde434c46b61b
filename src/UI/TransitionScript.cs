using UnityEngine;

namespace TALRANIA.UI
{
    /// <summary>
    /// The screen transition; the scene switchers cue it before they load.
    /// </summary>
    public class TransitionScript : MonoBehaviour
    {
        public static TransitionScript instance;
        [SerializeField] private Animator animator;

        private void Awake()
        {
            instance = this;
        }

        public void CueTransition()
        {
            animator.SetTrigger("Start");
        }
    }
}
