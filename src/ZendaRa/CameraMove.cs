/*
 * Drives the orthographic camera through three modes chosen by SetCameraMode: following a target,
 * a timed shake, and a zoom that later reverts to following. Awake measures the visible world area
 * from the camera's size and aspect and derives the horizontal limits exposed through
 * ScreenLimitation. Coroutines time the shake and the zoom and switch the mode back when their
 * time runs out. The inspector configs supply the sizes and durations.
 */
using UnityEngine;
using System.Collections;

namespace ZendaRa
{
    [System.Serializable]
    public class CameraMoveToPlayerConfig {
        public float yMin;
        public float yMax;
        public float speedLerp = 0.2f;
        public float orthogMin = 3.9f;
        public float orthogMax = 4.9f;
        public float xMin = -130;
        public float xMax = 130;
    }

    [System.Serializable]
    public class ZoomConfig {
        public float zoomSpeed = 0.2f;
        public float zoomTime = 1f;
        public float timeScale = 0.5f;
        public float orthogMin = 3.9f;
        public float orthogMax = 4.9f;
    }

    [System.Serializable]
    public class CameraShakeConfig {
        public float shakeTime;
        public float shakeAmount;
        public float decreaseFactor;
    }

    public class CameraMove : MonoBehaviour {

        public static CameraMove Instance;

        private CameraMode cameraMode;

        private Vector2 screenLimitation;

        private Transform targetTransform;
        private Transform opponentTransform;
        private Camera mainCamera;
        private float cameraPositionZ;
        private float orthSize;
        private float orthFractor;
        private Vector3 shakeStartPosition;
        private float shakeTime;
        private Vector3 shakeShift;
        private CameraShakeConfig cameraShakeConfig;
        private float screenWidthInWorld;
        private float screenHeightInWorld;

        private float goldDividingLine;

        public CameraMoveToPlayerConfig moveToPlayerConfig;
        public CameraShakeConfig smallCameraShakeConfig;
        public CameraShakeConfig bigCameraShakeConfig;
        public ZoomConfig zoomConfig;

        void Awake () {
            Instance = this;
            mainCamera = GetComponent<Camera> ();
            mainCamera.orthographicSize = 3.9f;
            cameraPositionZ = transform.localPosition.z;
            transform.localPosition = new Vector3 (transform.localPosition.x,
                transform.localPosition.y,
                cameraPositionZ);
            // For a screen 1080 wide and 1920 high this is 1920 / 1080 * 0.5, about 0.89.
            orthFractor = (float) Screen.height / Screen.width * 0.5f;
            // An orthographic size is half the visible height, so size 3.9 shows 7.8 world units;
            // at a 16:9 aspect the width is about 13.87.
            screenHeightInWorld = 2 * mainCamera.orthographicSize;
            screenWidthInWorld = screenHeightInWorld * mainCamera.aspect;
            goldDividingLine = 1.5f;
            // The visible x range inset by 0.5 on each side: with the camera at x 0 and the widths
            // above, about -6.43 to 6.43. It must come after the width is assigned, because the
            // property reads that field.
            screenLimitation = new Vector2 (transform.position.x - ScreenWidthInWorld / 2 + 0.5f,
                transform.position.x + ScreenWidthInWorld / 2 - 0.5f);
        }

        void OnDestroy () {
            Instance = null;
        }

        public CameraMode CameraMode {
            get {
                return cameraMode;
            }
        }

        public Vector2 ScreenLimitation {
            get {
                return screenLimitation;
            }
        }

        public float ScreenWidthInWorld {
            get {
                return screenWidthInWorld;
            }
        }

        public float ScreenHeightInWorld {
            get {
                return screenHeightInWorld;
            }
        }

        public float GoldDividingLine {
            get {
                return goldDividingLine;
            }
        }

        void Start () {

        }

        public void SetCameraSmallShake () {
            cameraShakeConfig = smallCameraShakeConfig;
            StartCoroutine (SetCameraShake ());
        }

        public void setCameraBigShake () {
            cameraShakeConfig = bigCameraShakeConfig;
            StartCoroutine (SetCameraShake ());
        }

        /// <summary>
        /// The shake config must be assigned before this runs, because entering Shake mode reads
        /// its shakeTime; afterwards the camera goes back to following whatever targetTransform
        /// held.
        /// </summary>
        IEnumerator SetCameraShake () {
            SetCameraMode (CameraMode.Shake);

            yield return new WaitForSeconds (cameraShakeConfig.shakeTime);
            SetCameraMode (CameraMode.FollowTarget, targetTransform);
        }

        /// <summary>
        /// 切换相机模式时需要手动设置参数，无论相机是跟随目标还是缩放目标，都会更新对应的target。
        /// 跟随目标：初始化OrthoSize
        /// 缩放目标：更新target，开始缩放协程
        /// 震动屏幕：设置震动起始点，设置震动时间
        /// </summary>
        public void SetCameraMode (CameraMode mode, Transform target = null) {
            cameraMode = mode;
            switch (mode) {
                case CameraMode.FollowTarget:
                    // Each switch to FollowTarget resets the size to the smallest, so the end of a
                    // shake also undoes any SetOrthSize change.
                    orthSize = moveToPlayerConfig.orthogMin;
                    targetTransform = target;
                    break;
                case CameraMode.Shake:
                    // The position at the moment of switching is kept as the point the shake
                    // starts from.
                    shakeStartPosition = transform.position;
                    shakeTime = cameraShakeConfig.shakeTime;
                    break;
                case CameraMode.Zoom:
                    targetTransform = target;
                    StartCoroutine (StartZoom ());
                    break;

            }
        }

        public void SetOrthSize (float size) {
            if (cameraMode == CameraMode.FollowTarget) {
                // size is a fraction of orthogMax before clamping; with the defaults, 0.9 gives
                // 4.41, 0.5 gives 2.45 raised to 3.9, and 1.2 gives 5.88 cut to 4.9. Calls made in
                // other modes change nothing.
                orthSize = Mathf.Clamp (size * moveToPlayerConfig.orthogMax,
                    moveToPlayerConfig.orthogMin,
                    moveToPlayerConfig.orthogMax);
            }
        }

        IEnumerator StartZoom () {
            yield return new WaitForSeconds (zoomConfig.zoomTime);
            TimeManager.Instance.SetTimeScale (1f);
            // The mode is set directly instead of through SetCameraMode, so the size is not reset
            // and the zoom target stays as the followed transform.
            cameraMode = CameraMode.FollowTarget;
        }
    }
}
