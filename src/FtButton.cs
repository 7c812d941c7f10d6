/*
 * Drives a button's look by swapping which of its normal, press and hover images is shown and
 * which one the Button targets, and by switching a text color. Awake sets every state color to
 * white so the Button's own tinting has no visible effect, works out the pressed text color, and
 * can put the button in its resting state. Each pointer handler returns at once while
 * IsEventActive is false; otherwise it toggles the images, retargets the Button's graphic and sets
 * the text color. The enter and down handlers may also play a named sound through JSoundManager.
 */
namespace Zensator.DreamTower
{
    using UnityEngine;
    using UnityEngine.UI;
    using DG.Tweening;

    public class FtButton : MonoBehaviour
    {
        public Button TargetButton;
        public Image NormalImage;
        public Image PressImage;
        public Image HoverImage;
        public Text ButtonText;
        public Color TextNormalColor;
        public Color TextPressColor;

        public string ClickSoundName;
        public string HoverSoundName;

        public bool IsEventActive = true;
        public bool IsNormalModeStart = true;
        //==========================================================
        public virtual void Awake()
        {
            if (null == TargetButton)
                TargetButton = GetComponent<Button>();

            // A default-constructed ColorBlock has zero colors and a zero multiplier, so every
            // field is set explicitly. All white with a multiplier of 1 leaves the target graphic
            // untinted in every state.
            ColorBlock colorBlock = new ColorBlock();

            colorBlock.colorMultiplier = 1f;
            colorBlock.fadeDuration = 0.1f;
            colorBlock.normalColor = Color.white;
            colorBlock.highlightedColor = Color.white;
            colorBlock.pressedColor = Color.white;
            colorBlock.disabledColor = Color.white;
            colorBlock.selectedColor = Color.white;

            TargetButton.colors = colorBlock;
            if (null != ButtonText)
            {
                // Whenever ButtonText is assigned, the text's current color replaces any
                // TextNormalColor value set beforehand.
                TextNormalColor = ButtonText.color;
                // The component-wise multiply darkens only RGB by 20% and keeps alpha, e.g. (1,
                // 0.5, 0, 1) becomes (0.8, 0.4, 0, 1).
                TextPressColor = ButtonText.color * new Vector4(0.8f, 0.8f, 0.8f, 1);
            }
            // With IsNormalModeStart false, the images and text keep whatever active state they
            // already had.
            if (this.IsNormalModeStart)
                StartNormalMode();
        }
        //==========================================================
        public virtual void StartNormalMode()
        {
            TargetButton.targetGraphic = NormalImage;

            NormalImage?.gameObject.SetActive(true);
            PressImage?.gameObject.SetActive(false);
            HoverImage?.gameObject.SetActive(false);
            if (null != ButtonText)
            {
                ButtonText?.gameObject.SetActive(true);
                ButtonText.color = TextNormalColor;
            }
        }
        //==========================================================
        public virtual void OnEvent_PointerEnter()
        {
            if (!this.IsEventActive)
                return;

            // The pointer handlers use NormalImage and PressImage without null checks, so both
            // must be assigned. HoverImage may be left empty.
            NormalImage.gameObject.SetActive(true);
            TargetButton.targetGraphic = NormalImage;

            PressImage.gameObject.SetActive(false);
            HoverImage?.gameObject.SetActive(true);
            if (null != ButtonText)
                ButtonText.color = TextNormalColor;

            if (!string.IsNullOrEmpty(this.HoverSoundName))
                JSoundManager.Instance.PlayEffectSync(this.HoverSoundName);
        }
        //==========================================================
        public virtual void OnEvent_PointerDown()
        {
            if (!this.IsEventActive)
                return;

            // The press state hides NormalImage and shows PressImage alongside HoverImage. The
            // click sound plays on press, not on release.
            PressImage.gameObject.SetActive(true);
            TargetButton.targetGraphic = PressImage;

            NormalImage.gameObject.SetActive(false);
            HoverImage?.gameObject.SetActive(true);
            if (null != ButtonText)
                ButtonText.color = TextPressColor;

            if (!string.IsNullOrEmpty(this.ClickSoundName))
                JSoundManager.Instance.PlayEffectSync(this.ClickSoundName);
        }
        //==========================================================
        public virtual void OnEvent_PointerExit()
        {
            if (!this.IsEventActive)
                return;

            NormalImage.gameObject.SetActive(true);
            TargetButton.targetGraphic = NormalImage;

            PressImage.gameObject.SetActive(false);
            // Only exit hides the hover image.
            HoverImage?.gameObject.SetActive(false);
            if (null != ButtonText)
                ButtonText.color = TextNormalColor;
        }
        //==========================================================
        public virtual void OnEvent_PointerUp()
        {
            if (!this.IsEventActive)
                return;

            // Release does not touch HoverImage, so it stays as enter or down left it until the
            // pointer exits.
            NormalImage.gameObject.SetActive(true);
            TargetButton.targetGraphic = NormalImage;

            PressImage.gameObject.SetActive(false);
            if (null != ButtonText)
                ButtonText.color = TextNormalColor;
        }
    }
}
