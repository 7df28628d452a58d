/*
 * Captures one frame of its camera into a readable Texture2D: after the camera draws, OnPostRender
 * copies the target RenderTexture into TextureResult, turns the camera off and calls
 * TextureReadyCallback.
 */
using System;
using UnityEngine;

public class AndroidUniformTextRenderer : MonoBehaviour
{
 public static AndroidUniformTextRenderer Instance;

 public Texture2D TextureResult;
 private Camera _camera;

 public System.Action TextureReadyCallback = () => { return; };

 public void Awake()
 {
   Instance = this;
   _camera = this.gameObject.camera;
 }

 public void OnPostRender()
 {
   // The active target is saved and restored around ReadPixels so later rendering is not left
   // bound here.
   RenderTexture curentRenderTarget = RenderTexture.active;
   RenderTexture.active = _camera.targetTexture;

   TextureResult = new Texture2D(_camera.targetTexture.width, _camera.targetTexture.height, TextureFormat.ARGB32, false);
   TextureResult.wrapMode = TextureWrapMode.Clamp;
   TextureResult.ReadPixels(new Rect(0, 0, TextureResult.width, TextureResult.height), 0, 0);
   TextureResult.Apply();

   RenderTexture.active = curentRenderTarget;

   _camera.enabled = false;
   TextureReadyCallback();
 }
}
