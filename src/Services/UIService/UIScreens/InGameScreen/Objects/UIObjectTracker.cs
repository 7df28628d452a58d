/*
 * Shows this object's UISprite as an edge indicator for a tracked Player whose render bounds leave
 * the main camera's frustum. Each Update sizes an inner screen rectangle from the camera and HUD
 * multipliers and moves the cached bounds to the player. It then tests those bounds against the
 * frustum and updates the sprite's visibility. While shown, the sprite sits where the line from
 * the player's screen point to the rectangle's center crosses the rectangle, rotated toward the
 * player. After the player returns into view, the sprite stays for 0.5 seconds before hiding.
 */
using UnityEngine;

namespace Game
{
    public class UIObjectTracker : MonoBehaviour
    {
        /// <summary>
        /// Subtracted from the computed direction angle before it becomes the sprite's z rotation.
        /// </summary>
        public float AngleOffset = 90.0f;

        [SerializeField]
        private UIConstants _uiConstants = null;

        public UIConstants UIConstants { get { return _uiConstants; } }

        private const float _totalTimeToHideObjectTracker = 0.5f;

        private UICamera _uiCamera;
        private Camera _gameCamera;

        private UISprite _sprite;

        private Player _trackedObject;

        private Rect _innerRectangle;

        private Vector2 _spriteHalfSize = Vector2.zero;

        private Bounds _trackedObjectBounds;
        private Vector3 _trackedObjectBoundsOffset;

        // set to positive values while counting down before hiding the object tracker
        private float _currentTimerToHideObjectTracker = -1.0f;

        // true if the bottom right corner of the inner rectangle is used for tracking, otherwise is the bottom left corner
        private bool _usingBottomRightCorner = false;

        // Controls the position of the tracked indicator
        public Player TrackedObject
        {
            get
            {
                return _trackedObject;
            }
            set
            {
                // Assigning a target cancels any pending hide; this setter uses _sprite, so Awake
                // must have run.
                _currentTimerToHideObjectTracker = -1.0f;

                _trackedObject = value;
                if (_trackedObject == null)
                {
                    _sprite.enabled = false;
                }
                else
                {
                    // The bounds are measured once here. Update then keeps their size and only
                    // moves the center by the stored offset from the player's position.
                    _trackedObjectBounds = Utilities.GetRenderBounds(_trackedObject.GetTransform());
                    _trackedObjectBoundsOffset = _trackedObjectBounds.center - TrackedObject.GetPosition();
                }
            }
        }

        private void Awake()
        {
            _sprite = GetComponent<UISprite>();
            _spriteHalfSize.x = _sprite.width * _sprite.cachedTransform.localScale.x * 0.5f;
            _spriteHalfSize.y = _sprite.height * _sprite.cachedTransform.localScale.y * 0.5f;
            _innerRectangle = new Rect();
        }

        private void Start()
        {
            _uiCamera = UICamera.FindCameraForLayer(_sprite.cachedGameObject.layer);
            _gameCamera = ManagerSingleton<CameraManager>.Instance.GetCamera(CameraManager.CameraInstance.Main);
        }

        public void Update()
        {
            // The margins are symmetric: a 1000-pixel width with a multiplier of 0.9 gives xMax
            // 900 and xMin 100.
            _innerRectangle.xMax = _gameCamera.pixelWidth * UIConstants.HudConstants.XOffsetMultiplier;
            _innerRectangle.xMin = _gameCamera.pixelWidth - _innerRectangle.xMax;

            _innerRectangle.yMax = _gameCamera.pixelHeight * UIConstants.HudConstants.YOffsetMultiplier;
            _innerRectangle.yMin = _gameCamera.pixelHeight - _innerRectangle.yMax;

            if (_trackedObject != null)
            {
                _trackedObjectBounds.center = _trackedObject.GetPosition() + _trackedObjectBoundsOffset;

                Plane[] frustumPlanes = GeometryUtility.CalculateFrustumPlanes(_gameCamera);
                bool outOfView = !GeometryUtility.TestPlanesAABB(frustumPlanes, _trackedObjectBounds);

                // While counting down, visibility is not changed otherwise. At expiry the sprite
                // hides only if the player is still in view.
                if (_currentTimerToHideObjectTracker >= 0.0f)
                {
                    _currentTimerToHideObjectTracker -= Time.deltaTime;
                    if (_currentTimerToHideObjectTracker <= 0.0f)
                    {
                        _currentTimerToHideObjectTracker = -1.0f;
                        if (!outOfView)
                        {
                            _sprite.enabled = false;
                        }
                    }
                }
                else
                {
                    // A mismatch between the sprite and the view state is handled in two ways. If
                    // the sprite is shown and the player is back in view, the countdown starts
                    // instead of hiding at once; if the sprite is hidden and the player is out of
                    // view, it is shown immediately.
                    if (outOfView != _sprite.enabled)
                    {
                        if (_sprite.enabled && !outOfView)
                        {
                            _currentTimerToHideObjectTracker = _totalTimeToHideObjectTracker;
                        }
                        else
                        {
                            _sprite.enabled = outOfView;
                        }
                    }
                }

                if (_sprite.enabled)
                {
                    // The player's position is projected here, not the bounds center.
                    Vector3 screenPosition = _gameCamera.WorldToScreenPoint(_trackedObject.GetPosition());
                    Vector2 clampedScreenPosition = GetClampedScreenPosition(screenPosition);

                    Vector2 currentPosition = VectorTools.Vector3ToXYVector2(screenPosition);
                    Vector2 center = _innerRectangle.center;
                    Vector2 screenCenterDistance = center - currentPosition;

                    Vector2 bottomRight = new Vector2(_innerRectangle.xMax, _innerRectangle.yMin);
                    Vector2 topLeft = new Vector2(_innerRectangle.xMin, _innerRectangle.yMax);
                    Vector2 topRight = new Vector2(_innerRectangle.xMax, _innerRectangle.yMax);
                    Vector2 bottomLeft = new Vector2(_innerRectangle.xMin, _innerRectangle.yMin);

                    Vector2 inersection;
                    // The result is where the segment from the player's screen point to the
                    // rectangle's center meets the rectangle's edges.
                    VectorTools.RectangleLineSegmentIntersect(currentPosition, center, bottomLeft, bottomRight, topRight, topLeft, out inersection);

                    // Passing screenPosition as a Vector2 drops its depth, so the angle uses only
                    // x and y.
                    SetSpriteOrientation(screenPosition, inersection);

                    SetSpritePosition(inersection);
                }
            }
        }

        private Vector2 GetClampedScreenPosition(Vector3 screenPosition)
        {
            Vector2 clampedScreenPosition = new Vector2();
            clampedScreenPosition.x = Mathf.Clamp(screenPosition.x, _innerRectangle.xMin, _innerRectangle.xMax);
            clampedScreenPosition.y = Mathf.Clamp(screenPosition.y, _innerRectangle.yMin, _innerRectangle.yMax);
            return clampedScreenPosition;
        }

        private void SetSpriteOrientation(Vector2 screenPosition, Vector2 intersection)
        {
            // The angle is taken from the intersection toward the player, so the sprite points at
            // where the player is.
            float z = VectorTools.GetAbsoluteAngle(screenPosition - intersection) - AngleOffset;
            _sprite.cachedTransform.localRotation = Quaternion.Euler(new Vector3(_sprite.cachedTransform.localRotation.x, _sprite.cachedTransform.localRotation.y, z));
        }

        private void SetSpritePosition(Vector3 screenPosition)
        {
            // The screen point arrives with z 0 and is converted through the UI camera. The
            // sprite's own z is then kept so its depth does not change.
            Vector3 spritePosition = _uiCamera.cachedCamera.ScreenToWorldPoint(screenPosition);
            spritePosition.Set(spritePosition.x, spritePosition.y, _sprite.cachedTransform.position.z);
            _sprite.cachedTransform.position = spritePosition;
        }
    }
}
