/*
 * Moves and zooms an orthographic camera from the keyboard axes and the scroll wheel, easing
 * toward goal values each frame. Update adds input to goalPos and goalSize, clamps them so the
 * view stays inside the terrain bounds widened by the UI panels, then lerps the camera toward
 * them. Awake seeds the goals from the camera's starting state. Pause and Unpause toggle enabled,
 * which stops or resumes Update.
 */
using UnityEngine;

namespace TALRANIA.Game
{
    public class CameraController : MonoBehaviour, IPausable
    {
        [SerializeField] private float moveSpeed;
        [SerializeField] private float zoomSpeed;
        [SerializeField] private float smoothFactor;

        [SerializeField] private float minCameraSize;
        [SerializeField] private float maxCameraSize;

        // limits of terrain
        [SerializeField] Vector2 minPos;
        [SerializeField] Vector2 maxPos;

        [SerializeField] Transform cameraTransform;
        [SerializeField] Camera camera;
        [SerializeField] RectTransform canvasRect; 
        [SerializeField] RectTransform statusbar; 
        [SerializeField] RectTransform commandMenu;

        Vector2 goalPos;
        float goalSize;

        float origMoveSpeed;
        float origZoomSpeed;

        public float zoomFactor = 0; // a normalized Value of camera size (0 = zoomed In; 1 = zoomed out)

        private float ViewportHeight
        {
            get { return  camera.orthographicSize; }
            set { camera.orthographicSize = value; }
        }

        private float ViewportWidth
        {
            get { return ViewportHeight * camera.aspect; }
        }

        private float StatusBarHeightWorldSpace
        {
            get 
            { 
                // The bar's share of the canvas height, scaled to the full view height (twice
                // orthographicSize). For example, a 100 px bar on a 1000 px canvas at size 5 gives
                // 0.1 * 10 = 1 world unit.
                return statusbar.sizeDelta.y / canvasRect.sizeDelta.y * (ViewportHeight * 2); 
            }
        }

        private float CommandMenuWidthWorldSpace
        {
            get
            {
                return commandMenu.sizeDelta.x / canvasRect.sizeDelta.x * (ViewportWidth * 2);
            }
        }

        private Vector2 Position
        {
            get 
            { 
                return cameraTransform.position;
            }
            set 
            { 
                // Only x and y come from the value; z is always pinned at -10.
                cameraTransform.position = new Vector3(value.x, value.y, -10);
            }
        }

        /// <summary>
        /// This method is saved in the "Pauseables" Unity Event in Inspector so that the PauseMenu can call this method.
        /// </summary>
        public void Pause()
        {
            enabled = false;
        }

        /// <summary>
        /// This method is saved in the "Pauseables" Unity Event in Inspector so that the PauseMenu can call this method.
        /// </summary>
        public void Unpause()
        {
            enabled = true;
        }

        private void Awake()
        {
            goalPos = Position;
            
            goalSize = camera.orthographicSize;

            // zoomFactor starts from the camera size, and ConstrainGoalSize later clamps it to the
            // same min/max size range as goalSize.
            zoomFactor = goalSize;

            origMoveSpeed = moveSpeed;
            origZoomSpeed = zoomSpeed;
        }

        // Update is called once per frame
        void Update()
        {
            var input = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
            var zoomInput = Input.GetAxis("Mouse ScrollWheel");

            // Holding Left Shift doubles both speeds for this frame only. They are reset from the
            // stored originals every frame, so the doubling never compounds.
            if(Input.GetKey(KeyCode.LeftShift))
            {
                moveSpeed = origMoveSpeed * 2f;
                zoomSpeed = origZoomSpeed * 2f;
            }
            else
            {
                moveSpeed = origMoveSpeed;
                zoomSpeed = origZoomSpeed;
            }

            goalPos +=  input * moveSpeed * Time.deltaTime;
            // A positive scroll shrinks the size, which zooms in.
            goalSize += -zoomInput * zoomSpeed * Time.deltaTime;
            zoomFactor -= zoomInput;

            ConstrainGoalPos();
            ConstrainGoalSize();

            // smoothFactor is a fixed fraction per frame, not scaled by deltaTime. For example,
            // 0.1 closes 10% of the remaining gap each frame.
            Position = Vector2.Lerp(Position, goalPos, smoothFactor);
            camera.orthographicSize = Mathf.Lerp(camera.orthographicSize, goalSize, smoothFactor);
        }

        private void ConstrainGoalPos()
        {
            // ViewportWidth and ViewportHeight are half extents, so the center stays one half view
            // inside each minimum edge. The upper bounds are pushed out by the panels' world-space
            // sizes. Example: minPos.x 0, size 5 and aspect 2 keep x at 10 or more.
            goalPos = new Vector2(Mathf.Clamp(goalPos.x, minPos.x + ViewportWidth, maxPos.x - ViewportWidth + CommandMenuWidthWorldSpace),
                                  Mathf.Clamp(goalPos.y, minPos.y + ViewportHeight, maxPos.y - ViewportHeight + StatusBarHeightWorldSpace));
        }

        private void ConstrainGoalSize()
        {
            goalSize = Mathf.Clamp(goalSize, minCameraSize, maxCameraSize);
            zoomFactor = Mathf.Clamp(zoomFactor, minCameraSize, maxCameraSize);
        }
    }
}
