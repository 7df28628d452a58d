using UnityEngine;

namespace Game
{
    /// <summary>
    /// Plays a texture sheet of columns x rows frames on the object's material (flames of the home-run cutscene).
    /// </summary>
    public class AnimateTiledTexture : MonoBehaviour
    {
        [SerializeField]
        int _columns = 4;

        [SerializeField]
        int _rows = 4;

        [SerializeField]
        float _framesPerSecond = 15f;

        Renderer _renderer;
        int _frameIndex = 0;
        float _frameTime = 0f;
        bool _isPause = false;

        public bool IsPause { set { _isPause = value; } get { return _isPause; } }

        void Awake()
        {
            _renderer = GetComponent<Renderer>();
        }

        /// <summary>
        /// Every enable restarts the animation from the first frame, unpaused.
        /// </summary>
        void OnEnable()
        {
            _frameIndex = 0;
            _frameTime = 0f;
            _isPause = false;

            // Each frame covers one cell of the sheet; e.g. 4 by 4 shows a quarter of the width
            // and a quarter of the height.
            _renderer.material.mainTextureScale = new Vector2(1f / _columns, 1f / _rows);
            ShowFrame();
        }

        void Update()
        {
            if (_isPause)
                return;

            _frameTime += Time.deltaTime;

            float frameLength = 1f / _framesPerSecond;
            if (_frameTime >= frameLength)
            {
                // A long frame advances several frames at once; e.g. at 15 fps a 0.2 s delta moves
                // 3 frames and keeps the remainder.
                int frames = (int)(_frameTime / frameLength);
                _frameTime -= frames * frameLength;
                // The index wraps after columns × rows frames, which is 16 for 4 by 4.
                _frameIndex = (_frameIndex + frames) % (_columns * _rows);
                ShowFrame();
            }
        }

        // Frames are read left to right from the top row of the sheet
        void ShowFrame()
        {
            int column = _frameIndex % _columns;
            int row = _frameIndex / _columns;

            // Texture v runs upward, so the top row is offset by 1 - 1/rows; e.g. frame 5 of 4 by
            // 4 is column 1, row 1, at offset (0.25, 0.5).
            _renderer.material.mainTextureOffset = new Vector2((float)column / _columns, 1f - (float)(row + 1) / _rows);
        }
    }
}
