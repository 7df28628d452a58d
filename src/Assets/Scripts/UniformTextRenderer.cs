/*
 * Serves requests for uniform text textures one at a time. AsyncAcquire enqueues a request, and
 * Update takes the head of the queue once its font is in _preparedFonts, starting the font's
 * bundle load otherwise. Render fills the three labels and the facial hair material and renders
 * the camera. OnTextureRendered takes the result from AndroidUniformTextRenderer, records it in
 * _acquiredTextures and calls the requester back. _renderingRequest holds back the next render
 * until the previous result arrives. Font proxies are made once per font and disposed in
 * DoDestroy, which also destroys textures that were never released.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Renders the texts of a player's uniform (name and number on the back, number on the front, in the uniform's
    /// font and label styles) and his facial hair into the texture the player's body material shows as "_NameTex".
    /// Textures are rendered one a frame once their font is prepared; the requester gets its texture by callback and releases it.
    /// </summary>
    public class UniformTextRenderer : ManagerSingleton<UniformTextRenderer>
    {
        /// <summary>
        /// Release finds textures by the reference of this wrapper, so callers must hand back the
        /// same object they received.
        /// </summary>
        public class UniformTextTexture
        {
            public Texture2D Texture { get; private set; }

            public UniformTextTexture(Texture2D texture)
            {
                Texture = texture;
            }
        }

        public class FacialHairInfo
        {
            public Texture2D Texture { get; private set; }
            public Color32 Color { get; private set; }

            public FacialHairInfo(Texture2D texture, Color32 color)
            {
                Texture = texture;
                Color = color;
            }
        }

        private class Request
        {
            public PlayerData PlayerData;
            public UniformInfo UniformInfo;
            public FacialHairInfo FacialHairInfo;
            public Action<UniformTextTexture> OnTextureReady;
        }

        // Camera rendering the texts into its target texture (the AndroidUniformTextRenderer on it reads the result back)
        [SerializeField]
        private Camera _renderCamera;

        /// <summary>
        /// This is only read in Init, where the render texture is created. Changing it afterwards
        /// has no effect.
        /// </summary>
        [SerializeField]
        private int _textureWidth = 512;

        [SerializeField]
        private int _textureHeight = 512;

        [SerializeField]
        private TextMesh _nameText;

        [SerializeField]
        private TextMesh _backNumberText;

        [SerializeField]
        private TextMesh _frontNumberText;

        [SerializeField]
        private Renderer _facialHairRenderer;

        // Fonts of the uniforms, by eUniformFont: each streams in its own bundle
        private const string kFontBundlePath = @"TeamAssets/Uniforms/Fonts/";
        private const string kBundleExtension = @".unity3d";

        [SerializeField]
        private StreamedObject[] _fonts;

        /// <summary>
        /// There is one proxy per font, added by PrepareFont and never removed before DoDestroy, so
        /// each font's bundle load starts at most once.
        /// </summary>
        private Dictionary<eUniformFont, StreamedObjectProxy> _fontProxies;
        /// <summary>
        /// The proxy's load callback fills this. A present key is what lets Update render a request
        /// using that font.
        /// </summary>
        private Dictionary<eUniformFont, Font> _preparedFonts;
        private Queue<Request> _requests;
        /// <summary>
        /// This is non-null from Render until OnTextureRendered, and while it is set no other
        /// request starts.
        /// </summary>
        private Request _renderingRequest;
        private List<UniformTextTexture> _acquiredTextures;

        /// <summary>
        /// These are the authored positions, captured once so that SetLabel applies each label
        /// offset from them instead of stacking offsets across renders.
        /// </summary>
        private Vector3 _nameTextPosition;
        private Vector3 _backNumberTextPosition;
        private Vector3 _frontNumberTextPosition;

        protected override void Init()
        {
            _fontProxies = new Dictionary<eUniformFont, StreamedObjectProxy>();
            _preparedFonts = new Dictionary<eUniformFont, Font>();
            _requests = new Queue<Request>();
            _acquiredTextures = new List<UniformTextTexture>();

            _nameTextPosition = _nameText.transform.localPosition;
            _backNumberTextPosition = _backNumberText.transform.localPosition;
            _frontNumberTextPosition = _frontNumberText.transform.localPosition;

            _renderCamera.targetTexture = new RenderTexture(_textureWidth, _textureHeight, 24);
            // The camera is disabled so that it draws only when Render triggers it.
            _renderCamera.enabled = false;
        }

        protected override void DoDestroy()
        {
            foreach (UniformTextTexture texture in _acquiredTextures)
            {
                // Textures still held by requesters are destroyed here too, so any
                // UniformTextTexture kept after this points to a destroyed texture.
                Destroy(texture.Texture);
            }
            _acquiredTextures.Clear();
            _requests.Clear();
            _preparedFonts.Clear();

            foreach (StreamedObjectProxy proxy in _fontProxies.Values)
            {
                proxy.Dispose();
            }
            _fontProxies.Clear();

            if (_renderCamera != null && _renderCamera.targetTexture != null)
            {
                _renderCamera.targetTexture.Release();
            }
        }

        /// <summary>
        /// Prepares the font of the uniform (its bundle is streamed in); each step goes on while the font is not ready yet.
        /// </summary>
        public IEnumerator AsyncPrepareFont(UniformInfo uniformInfo)
        {
            eUniformFont font = uniformInfo.TextInfo.Font;
            PrepareFont(font);
            // This polls once a frame. Because PrepareFont starts a load only for a new font,
            // several coroutines can wait on the same font.
            while (!_preparedFonts.ContainsKey(font))
            {
                yield return null;
            }
        }

        public void AsyncAcquire(PlayerData playerData, UniformInfo uniformInfo, FacialHairInfo facialHairInfo, Action<UniformTextTexture> onTextureReady)
        {
            Request request = new Request();
            request.PlayerData = playerData;
            request.UniformInfo = uniformInfo;
            request.FacialHairInfo = facialHairInfo;
            request.OnTextureReady = onTextureReady;
            // Nothing renders here. Update handles requests in arrival order, so one whose font is
            // still loading holds back those behind it.
            _requests.Enqueue(request);
        }

        public void Release(UniformTextTexture texture)
        {
            // Remove returns false for a texture that is unknown or already released, so releasing
            // twice destroys it only once.
            if (_acquiredTextures.Remove(texture))
            {
                Destroy(texture.Texture);
            }
        }

        private void Update()
        {
            // At most one request starts per frame, and none starts while a render result is
            // pending.
            if (_renderingRequest == null && _requests.Count > 0)
            {
                Request request = _requests.Peek();
                eUniformFont font = request.UniformInfo.TextInfo.Font;
                if (_preparedFonts.ContainsKey(font))
                {
                    _requests.Dequeue();
                    Render(request);
                }
                else
                {
                    // After the first call for a font this does nothing, so calling it every frame
                    // while loading is harmless.
                    PrepareFont(font);
                }
            }
        }

        private void PrepareFont(eUniformFont font)
        {
            if (!_fontProxies.ContainsKey(font))
            {
                // _fonts is indexed by the enum's integer value, so its order must follow
                // eUniformFont. The bundle name is the enum member's name between the folder
                // prefix and the extension.
                StreamedObjectProxy proxy = new StreamedObjectProxy(_fonts[(int)font], new BundlePath(kFontBundlePath + font + kBundleExtension),
                    (loadedProxy) => { _preparedFonts[font] = loadedProxy.Object as Font; });
                _fontProxies.Add(font, proxy);
                proxy.Load();
            }
        }

        private void Render(Request request)
        {
            CYVERAUniformTextInfo textInfo = request.UniformInfo.TextInfo;
            Font font = _preparedFonts[textInfo.Font];
            // The back and front labels show the same number string.
            string number = request.PlayerData.Number.ToString();

            SetLabel(_nameText, _nameTextPosition, textInfo.NameLabel, font, request.PlayerData.LastName.ToUpper());
            SetLabel(_backNumberText, _backNumberTextPosition, textInfo.BackNumberLabel, font, number);
            SetLabel(_frontNumberText, _frontNumberTextPosition, textInfo.FrontNumberLabel, font, number);

            // Renderer.material gives this renderer its own material instance, so the shared
            // material is left unchanged.
            Material facialHairMaterial = _facialHairRenderer.material;
            facialHairMaterial.mainTexture = request.FacialHairInfo.Texture;
            facialHairMaterial.color = request.FacialHairInfo.Color;

            _renderingRequest = request;
            // The callback is assigned before the camera renders, so the result of this render is
            // routed back here.
            AndroidUniformTextRenderer.Instance.TextureReadyCallback = OnTextureRendered;
            _renderCamera.enabled = true;
            _renderCamera.Render();
        }

        private void SetLabel(TextMesh text, Vector3 position, CYVERAUniformLabelInfo labelInfo, Font font, string label)
        {
            text.text = label;
            text.font = font;
            text.fontSize = labelInfo.fontSize;
            text.fontStyle = labelInfo.fontStyle;
            text.color = labelInfo.color;
            // Only x and y of the offset apply, and z stays at the authored depth.
            text.transform.localPosition = position + new Vector3(labelInfo.offset.x, labelInfo.offset.y, 0f);
        }

        private void OnTextureRendered()
        {
            Request request = _renderingRequest;
            _renderingRequest = null;

            Texture2D texture = AndroidUniformTextRenderer.Instance.TextureResult;
            // The name is the uppercased last name, a space, and the number.
            texture.name = _nameText.text + " " + _backNumberText.text;

            UniformTextTexture uniformTextTexture = new UniformTextTexture(texture);
            _acquiredTextures.Add(uniformTextTexture);
            // The texture is recorded before the callback runs, so a Release called inside the
            // callback already finds it.
            request.OnTextureReady(uniformTextTexture);
        }
    }
}
