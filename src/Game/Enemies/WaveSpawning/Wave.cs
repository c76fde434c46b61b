/*
 * Asset, created from the Create menu as "Wave", holding one spawn script.
 */
using UnityEngine;

namespace TALRANIA.Game.Enemies.WaveSpawning
{
    [CreateAssetMenu(fileName = "New Wave", menuName = "Wave")]
    public class Wave : ScriptableObject
    {
        public WaveSpawnScript script;
    }
}
