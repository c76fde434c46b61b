/*
 * Keeps one global pause flag and broadcasts only real transitions through two UnityEvents.
 * Pausables register their Pause and Unpause methods with SubscribePausable, so any later
 * PauseGame or UnpauseGame call reaches them. Repeated calls in the same state do nothing.
 * Initialize must run once to set the static Instance.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TALRANIA.Game
{
    public class TimeManager : ManagerObject
    {
        public UnityEvent onPause;
        public UnityEvent onUnpause;

        public static TimeManager Instance { get; private set; }
        public bool IsGamePaused { get; private set; }

        #region Initialization

        public override void Initialize()
        {
            IsGamePaused = false;

            // A second TimeManager throws here, so only the first one to initialize becomes
            // Instance.
            if (Instance == null)
                Instance = this;
            else
                throw new System.Exception("There already exists a singleton instance for TimeManager!");
        }

        #endregion

        public void PauseGame()
        { //Pauses the game and invokes pause event
            if (IsGamePaused == false)
            {
                IsGamePaused = true;
                onPause.Invoke();
            }
        }
        public void UnpauseGame()
        {//Unpauses the game and invokes unpause event
            if (IsGamePaused == true)
            {
                IsGamePaused = false;
                onUnpause.Invoke();
            }
        }
        /// <summary>
        /// Unsubscribing must pass the same object, because RemoveListener matches a delegate by
        /// its target and method.
        /// </summary>
        public void SubscribePausable(IPausable pausable)
        {
            onPause.AddListener(pausable.Pause);
            onUnpause.AddListener(pausable.Unpause);
        }
        public void UnsubscribePausable(IPausable pausable)
        {
            onPause.RemoveListener(pausable.Pause);
            onUnpause.RemoveListener(pausable.Unpause);
        }

        private void Update()
        {
        }
    }
}
