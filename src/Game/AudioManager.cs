/*
 * Plays clips through a single AudioSource on the same object. Initialize must run first, because
 * it sets the static Instance and fetches the source that PlaySound swaps the clip on and
 * restarts.
 */
using UnityEngine;

namespace TALRANIA.Game
{
    public class AudioManager : ManagerObject
    {
        public static AudioManager Instance;
        [SerializeField] private AudioClip upgradeClip; 

        private AudioSource source; 

        public void PlaySound(AudioClip clip)
        {
            source.clip = clip; 
            source.Play(); 
        }

        public override void Initialize()
        {
            Instance = this;
            source = GetComponent<AudioSource>(); 
        }

        public void PlayUpgradeClip()
        {
            PlaySound(upgradeClip);
        }
    }
}
