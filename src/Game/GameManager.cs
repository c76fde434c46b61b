/*
 * Sets up the game scene and steps through waves. Awake claims the singleton, loads every Wave
 * asset under Resources/Waves, calls Initialize on the listed managers in array order and
 * announces the build phase. StartNextWave hands waves[WaveIndex] to the EnemyManager, and
 * OnWaveCompleted advances the index and returns to the build phase.
 */
using TALRANIA.Game.Enemies.WaveSpawning;
using UnityEngine;

namespace TALRANIA.Game
{
    public class GameManager : MonoBehaviour
    {
        public static GameManager Instance { get; private set; }
        public GameStateEvent onGameStateChanged;
        [SerializeField] private ManagerObject[] managerObjects;
        public Wave[] waves;
        public int WaveIndex;

        public void StartNextWave()
        {
            // A WaveIndex past the last loaded wave throws IndexOutOfRangeException.
            EnemyManager.Instance.SpawnWave(waves[WaveIndex]);
            onGameStateChanged.Invoke(GameState.WaveInProgress);
        }

        public void OnWaveCompleted()
        {
            WaveIndex++;
            onGameStateChanged.Invoke(GameState.BuildPhase);
        }

        private void Awake()
        {
            if (Instance == null) Instance = this;
            else throw new System.Exception("There already exists a singleton instance for GameManager!");

            LoadWaves();

            foreach (var manager in managerObjects)
                manager.Initialize();

            onGameStateChanged.Invoke(GameState.BuildPhase);
        }

        private void LoadWaves()
        {
            waves = Resources.LoadAll<Wave>("Waves/");
        }

        [System.Serializable]
        public class GameStateEvent : UnityEngine.Events.UnityEvent<GameState>{ }
    }
}
