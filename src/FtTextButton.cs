/*
 * Extends FtButton with a hover effect. Entering shows the hover image and eases RtHover from
 * OriSize up by DeltaSize over ChangeTime seconds. Leaving eases it back down and then restores
 * the normal image. updateBig and updateSmall choose which animation Update advances, and the two
 * share Timer, so each pointer handler resets Timer and sets exactly one flag. The pressed state
 * is shown by the Button's color tint set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.DreamTower
{
    public class FtTextButton : FtButton
    {
        public RectTransform RtHover;
        public float ChangeTime = 0.1f;
        public Vector2 OriSize = Vector2.zero;

        public Vector2 DeltaSize = new Vector2(10f, 10f);

        public float Timer;

        protected bool updateBig;
        protected bool updateSmall;

        public override void Awake()
        {
            base.Awake();
            
            ColorBlock cb = new ColorBlock();
            cb.colorMultiplier = 1.0f;
            cb.fadeDuration = 0.1f;
            cb.normalColor = Color.white;
            cb.highlightedColor = Color.white;
            // (150, 150, 150, 255) / 255 is about 0.59 grey at full alpha, so only the pressed
            // state darkens the target graphic.
            cb.pressedColor = new Vector4(150f, 150f, 150f, 255f) / 255f;
            cb.disabledColor = Color.white;
            cb.selectedColor = Color.white;
            TargetButton.colors = cb;

            // This is read once, and OnEnable and updateSizeDown reset RtHover back to it.
            OriSize = RtHover.sizeDelta;
        }

        private void Update()
        {
            updateSizeUp();
            updateSizeDown();
        }

        void OnEnable()
        {
            Timer = 0f;
            RtHover.sizeDelta = OriSize;
            HoverImage.gameObject.SetActive(false);
            NormalImage.gameObject.SetActive(true);
            TargetButton.targetGraphic = NormalImage;
        }

        public override void StartNormalMode()
        {
            NormalImage.gameObject.SetActive(true);
            HoverImage.gameObject.SetActive(false);
            TargetButton.targetGraphic = NormalImage;
        }

        private void updateSizeUp()
        {
            if (!updateBig)
            {
                return;
            }

            Timer += Time.deltaTime;
            // progress can pass 1 on the last frame, and the block below then snaps to the exact
            // end size. For example, ChangeTime 0.1 with 0.04 s frames gives 0.4, 0.8 and then
            // 1.2.
            float progress = Timer / ChangeTime;

            Vector2 UpValue = JUtil.GetEaseCurveValue(eEaseCurveType.EaseOutCubic, progress, 1f, 0f) * DeltaSize;
            RtHover.sizeDelta = OriSize + UpValue;

            if (progress >= 1f)
            {
                updateBig = false;
                Timer = 0f;
                RtHover.sizeDelta = DeltaSize + OriSize;
            }
        }

        private void updateSizeDown()
        {
            if (!updateSmall)
            {
                return;
            }

            Timer += Time.deltaTime;
            float progress = Timer / ChangeTime;

            Vector2 UpValue = JUtil.GetEaseCurveValue(eEaseCurveType.EaseOutCubic, progress, 1f, 0f) * DeltaSize;
            // The same ease runs in reverse by subtracting it from the enlarged size.
            RtHover.sizeDelta = OriSize + DeltaSize - UpValue;

            if (progress >= 1f)
            {
                updateSmall = false;
                Timer = 0f;
                RtHover.sizeDelta = OriSize;

                NormalImage.gameObject.SetActive(true);
                TargetButton.targetGraphic = NormalImage;
                HoverImage.gameObject.SetActive(false);
            }
        }

        public override void OnEvent_PointerEnter()
        {
            // When IsEventActive is false, neither pointer handler changes images or animation
            // state.
            if (!IsEventActive)
            {
                return;
            }

            HoverImage.gameObject.SetActive(true);
            TargetButton.targetGraphic = HoverImage;
            NormalImage.gameObject.SetActive(false);

            Timer = 0f;
            updateBig = true;
            updateSmall = false;
        }

        public override void OnEvent_PointerExit()
        {
            if (!IsEventActive)
            {
                return;
            }
            // On exit the hover image is kept visible so the shrink can be seen, and
            // updateSizeDown switches back to the normal image when it finishes.
            HoverImage.gameObject.SetActive(true);
            TargetButton.targetGraphic = HoverImage;
            NormalImage.gameObject.SetActive(false);

            Timer = 0f;
            updateBig = false;
            updateSmall = true;
        }
    }
}
