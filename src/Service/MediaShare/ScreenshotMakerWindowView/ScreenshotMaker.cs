/*
 * Each TakeScreenshot call starts a coroutine that waits for the end of the current frame, copies
 * the whole screen into a new RGB24 texture without mipmaps, and passes that texture to the
 * ScreenshotTaken listeners.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Planet.Service.MediaShare.ScreenshotMakerWindowView
{
    /// <summary>
    /// Captures the screen once the frame has been drawn and hands the picture on.
    /// </summary>
    public class ScreenshotMaker : MonoBehaviour
    {
        public event Action<Texture2D> ScreenshotTaken;

        public void TakeScreenshot()
        {
            StartCoroutine(CaptureAtEndOfFrame());
        }

        private IEnumerator CaptureAtEndOfFrame()
        {
            // ReadPixels copies what is being rendered, so waiting until the frame has been drawn
            // means the copy holds the full frame.
            yield return new WaitForEndOfFrame();
            var texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            // Apply uploads the read pixels so the texture can be drawn.
            texture.Apply();
            Action<Texture2D> handler = ScreenshotTaken;
            if (handler != null)
            {
                handler(texture);
            }
        }
    }
}
