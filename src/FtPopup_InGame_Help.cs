/*
 * Runs a help popup that pages through a fixed set of help sprites loaded from Resources, shows a
 * page counter, and resumes the game when closed. Opening always restarts at the first image. The
 * arrow buttons step the index with wrap-around, and each step reloads the sprite and refreshes
 * the counter.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.DreamTower
{
    public class FtPopup_InGame_Help : JWindow_base
    {
        public int ImageIndex;
        /// <summary>
        /// Highest index, so there are 14 images, numbered 0 to 13.
        /// </summary>
        private int maxImageIndex = 13;
        public Image HelpImage;

        public Text TextCount;

        public FtWindow_InGame InGame { get { return JSingleton<FtWindowManager>.Instance.InGame; } }

        public override void OnEnable()
        {
            Initialize();
        }

        public void Initialize()
        {
            ImageIndex = 0;
            HelpImage.sprite = HelpImageLoad(0);
            SetTextCount(0);
        }

        #region Button Event
        private void clickArrow(bool IsRight)
        {
            int imageIndex = ImageIndex;
            if (IsRight)
            {
                imageIndex += 1;
            }
            else
            {
                imageIndex -= 1;
            }

            // Wraps at both ends: stepping right from 13 gives 0, and stepping left from 0 gives
            // 13.
            if (imageIndex > maxImageIndex)
            {
                imageIndex = 0;
            }
            else if (imageIndex < 0)
            {
                imageIndex = maxImageIndex;
            }
            ImageIndex = imageIndex;
            HelpImage.sprite = HelpImageLoad(ImageIndex);
            SetTextCount(ImageIndex);
        }
        #endregion

        public Sprite HelpImageLoad(int index)
        {
            // The index is appended to this path, so index 5 loads HelpImage_5.
            string str = "04. Sprite/HelpImage/HelpImage_";
            return Resources.Load<Sprite>(string.Format("{0}{1}", str, index));
        }

        public void SetTextCount(int currentIndex)
        {
            if (null == TextCount)
                return;
            // The counter is 1-based, so index 0 shows [  1  /  14  ].
            TextCount.text = string.Format("[  {0}  /  {1}  ]", (currentIndex + 1), (maxImageIndex + 1));
        }

        #region Button Events
        public void OnClick_LeftArrow()
        {
            clickArrow(false);
        }
        public void OnClick_RightArrow()
        {
            clickArrow(true);
        }
        public void OnClick_Close()
        {
            InGame.OffGamePause();
            base.gameObject.SetActive(false);
        }
        #endregion
    }
}
