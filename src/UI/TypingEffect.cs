/*
 * Types the text out one more character every 0.03 seconds each time the object is enabled. i runs
 * from 0 through text.Length, so the last step shows the full string.
 */
using System.Collections;
using TMPro;
using UnityEngine;

namespace TALRANIA.UI

{
    public class TypingEffect : MonoBehaviour
    {
        [SerializeField] TextMeshProUGUI textMesh; 
        [SerializeField] [TextArea(5,10)] string text;

        void OnEnable()
        {
            StartCoroutine(AnimateText());
        }

        IEnumerator AnimateText()
        {
            for (int i = 0; i < (text.Length +1); i++)
            {
                textMesh.text = text.Substring(0, i);
                yield return new WaitForSeconds(0.03f);
            }
        }
    }
}
