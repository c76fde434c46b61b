/*
 * Runs the command center's level, selection and repairs as a singleton that Initialize publishes
 * and starts at level 0. A left click on the tile at its rounded position selects it, and any
 * click first clears an earlier selection. Repair spends the current requirement's scrap and
 * raises the level. TakeDamage lowers it. SetLevel loads the game-over scene at -1 and the win
 * scene at 10. Any other level fires onRepairRequirementsChange with that level's requirement, so
 * the array needs an entry for each level from 0 to 9.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace TALRANIA.Game.CommandCenter
{
    public class CommandCenter : ManagerObject
    {
        public static CommandCenter Instance { get; private set; }

        public bool IsSelected { get; private set; }
        public int Level { get; private set; }
        /// <summary>
        /// Indexed by Level, so it only holds while Level is between 0 and the array's last index.
        /// </summary>
        public RepairRequirement CurrentRepairRequirement => repairRequirements[Level];

        [SerializeField] private RepairRequirement[] repairRequirements;

        [System.Serializable]
        public class RepairRequirementEvent : UnityEvent<RepairRequirement> { }
        public RepairRequirementEvent onRepairRequirementsChange;
        public UnityEvent OnCommandCenterSelected;
        public UnityEvent OnCommandCenterUnselected;

        public override void Initialize()
        {
            Instance = this;
            SetLevel(0);
        }

        /// <summary>
        /// Any click clears the selection first, so clicking elsewhere or with another button
        /// deselects.
        /// </summary>
        public void OnTileClicked(int mouse, Vector2Int tilePosition)
        {
            if (IsSelected)
            {
                IsSelected = false;
                OnCommandCenterUnselected.Invoke();
            }

            if (mouse == 0)
            {
                if (tilePosition == Vector2Int.RoundToInt(transform.position))
                {
                    IsSelected = true;
                    OnCommandCenterSelected.Invoke();
                }
            }
        }

        public void Repair()
        {
            // Casting 0–3 maps to Basic, Laser, Bomb and Oil, so scrapCounts needs at least four
            // entries in that order.
            for (int i = 0; i < 4; i++)
                ScrapManager.Instance.RemoveScrap((TowerType)i, CurrentRepairRequirement.scrapCounts[i]);
            AudioManager.Instance.PlayUpgradeClip();
            SetLevel(Level + 1);
        }

        public void TakeDamage()
        {
            SetLevel(Level - 1);
        }

        /// <summary>
        /// Damage taken at level 0 gives -1, which ends the game. Repairing at level 9 gives 10,
        /// which wins it.
        /// </summary>
        private void SetLevel(int level)
        {
            Level = level;

            if (Level == -1)
            {
                SceneManager.LoadScene("GameOverScene");
            }
            else if (Level == 10)
            {
                SceneManager.LoadScene("WinScene");
            }
            else
                onRepairRequirementsChange.Invoke(CurrentRepairRequirement);
        }
    }
}
