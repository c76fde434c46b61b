/*
 * Drifts its object upward at moveSpeed units per second for as long as it is enabled. The target
 * is always distance above the current y, so distance only caps a single frame's step.
 */
using UnityEngine;

namespace TALRANIA.UI
{
    public class Floaty : MonoBehaviour
    {
        [SerializeField] private float distance = 100;
        [SerializeField] private float moveSpeed = 60;

        // Update is called once per frame
        void Update()
        {
            MovePosition();
        }

        private void MovePosition()
        {
            transform.position = new Vector2(transform.position.x,Mathf.MoveTowards(transform.position.y,transform.position.y + distance, Time.deltaTime * moveSpeed));
        }
    }
}
