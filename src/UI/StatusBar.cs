/*
 * A MonoBehaviour with no members of its own.
 */
using UnityEngine;

namespace TALRANIA.UI
{
    public class StatusBar: MonoBehaviour
    {
    }
}
