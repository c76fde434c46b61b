/*
 * Turns raw mouse and Escape input into UnityEvents each frame, passing the button number and the
 * cursor position rounded to the nearest integer world coordinates. Presses over UI are dropped,
 * while releases fire regardless of UI. EnableInput and DisableInput toggle enabled, which stops
 * Update and with it every event.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace TALRANIA.Game
{
    public class InputManager : MonoBehaviour
    {
        [System.Serializable]
        public class MouseInputEvent : UnityEvent<int, Vector2Int> { }
        public MouseInputEvent onMouseButtonPressed;
        public MouseInputEvent onMouseButtonReleased;
        public UnityEvent onEscapePressed;
        [SerializeField] private Camera inputCamera;
        [SerializeField] private EventSystem eventSystem;
        public bool MouseOverUI => eventSystem.IsPointerOverGameObject();

        public void EnableInput()
        {
            enabled = true;
        }

        public void DisableInput()
        {
            enabled = false;
        }

        public Vector2Int GetMousePosition()
        {
            var mousePositionScreen = Input.mousePosition;
            var worldPosition = inputCamera.ScreenToWorldPoint(mousePositionScreen);

            // wandelt die Vector3, die von ScreenToWorldPoint zurückgegeben wird in einen Vector2Int um
            return new Vector2Int(Mathf.RoundToInt(worldPosition.x), Mathf.RoundToInt(worldPosition.y));
        }

        private void Update()
        {
            if (Input.GetMouseButtonDown(0) && !MouseOverUI) onMouseButtonPressed.Invoke(0, GetMousePosition());
            if (Input.GetMouseButtonDown(1) && !MouseOverUI) onMouseButtonPressed.Invoke(1, GetMousePosition());
            if (Input.GetMouseButtonUp(0)) onMouseButtonReleased.Invoke(0, GetMousePosition());
            if (Input.GetMouseButtonUp(1)) onMouseButtonReleased.Invoke(1, GetMousePosition());
            if (Input.GetKeyDown(KeyCode.Escape)) onEscapePressed.Invoke();
        }
    }
}
