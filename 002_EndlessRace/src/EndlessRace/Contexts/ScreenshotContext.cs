/*
 * Shows the screenshot panel only after a preview capture finishes, and forwards the share and
 * capture buttons to the root's screenshot model. Show subscribes a one-shot OnScreenshotTaken
 * handler; that handler pauses a running player and then makes the panel visible. Hide unpauses
 * the player and frees the preview texture.
 */
using EndlessRace.Common;
using EZData;
using UnityEngine;

namespace EndlessRace.Contexts
{
    public class ScreenshotContext : BaseVisibilityContext
    {
        private readonly IRootCommonContext _root;

        public ScreenshotContext(IRootCommonContext root)
        {
            _root = root;
        }

        public void PostToGallery()
        {
            _root.ModelScreenshot.PostToGallery();
        }

        public void PostToTwitter()
        {
            _root.ModelScreenshot.PostToTwitter();
        }

        public void PostToFB()
        {
            _root.ModelScreenshot.PostToFB();
        }

        /// <summary>
        /// Blocks repeated TakeScreenshot calls until RemoveScreenshot clears it.
        /// </summary>
        bool IsScreenshotExists;
        public void TakeScreenshot()
        {
            if(!IsScreenshotExists)
            {
                IsScreenshotExists = true;
                _root.ModelScreenshot.TakeScreenshot();
            }
        }

        public void RemoveScreenshot()
        {
            _root.ModelScreenshot.DestroyScreenshotTexture();
            IsScreenshotExists = false;
        }

        public override void Show ()
        {
            _root.ModelScreenshot.OnScreenshotTaked += OnScreenshotTaken;

            // A false result removes the handler at once, and the panel stays hidden.
            if(!_root.ModelScreenshot.TakeScreenshotPreview(Player.IsActive()))
            {
                _root.ModelScreenshot.OnScreenshotTaked -= OnScreenshotTaken;
            }

        }

        private void OnScreenshotTaken()
        {
            if (Player.IsActive())
                Player.manager.Pause (true);
            // Unsubscribing here keeps each Show to one visible transition.
            _root.ModelScreenshot.OnScreenshotTaked -= OnScreenshotTaken;
            base.Show ();
        }


        public override void Hide ()
        {
            if (Player.IsActive())
            	Player.manager.Pause (false);

            _root.ModelScreenshot.DestroyPreviewScreenshotTexture();
            base.Hide ();
        }
    }
}
