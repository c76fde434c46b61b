/*
 * Base for managers that GameManager initializes explicitly from its Awake.
 */
using UnityEngine;

namespace TALRANIA.Game
{
    public abstract class ManagerObject : MonoBehaviour
    {
        public abstract void Initialize();
    }
}
