/*
 * Drives one numbered sub-stage button that has a colour image set and a gray image set, chosen by
 * IsEventActive. Awake caches the CanvasGroup, the image positions and the label colours, then
 * sets the colour idle look. Initialize applies the colour or gray set, writes the one-based
 * number as the label and turns raycasts back on. The pointer handlers swap among the normal,
 * pressed and hover images of the current set, reset the label colour and play the hover or click
 * sound when one is named.
 */
using System; 
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;

namespace Zensator.DreamTower
{
    public class FtButton_SubStageSelect : MonoBehaviour
    {
        /// <summary>
        /// Read by Initialize and by each pointer handler to choose the colour or gray image set; a
        /// change takes effect on the next of those calls.
        /// </summary>
        public bool IsEventActive = true;
        [Serializable]
        public class NIcon
        {
            public Image NormalImage;
            public Image PressImage;
            public Image NormalImage_Gray;
            public Image PressImage_Gray;
            public Image HoverImage;
            public RectTransform Star1;
            public RectTransform Star2;
            public RectTransform Star3;
        }
        public NIcon Icon = new NIcon();
        /// <summary>
        /// Zero-based index; Initialize shows it plus one, so index 0 is labelled 1.
        /// </summary>
        public int MySubStageIndex = 0;
        
        /// <summary>
        /// Fetched in Awake from this GameObject and used by Initialize, so a CanvasGroup must sit
        /// on the same object.
        /// </summary>
        protected CanvasGroup canvasGroup = null;

        public Button TargetButton;
        public Text ButtonText;
        public Color TextNormalColor;
        public Color TextPressColor;
        /// <summary>
        /// Recorded in Awake from the anchored positions of the colour and gray normal images.
        /// </summary>
        public Vector2 NormalImageOriginePos;
        public Vector2 NormalGrayImageOriginePos;

        public Ease ScaleCurve = Ease.InOutExpo;
        public Ease PunchCurve = Ease.InOutExpo;
        public Ease FillCurve = Ease.InOutExpo;
        public float PunchTime = 0.5f;

        public float ScaleTime = 0.3f;
        public float FillTime = 0.1f;

        public string ClickSoundName = null;
        public string HoverSoundName = null;

        /// <summary>
        /// The all-white ColorBlock removes the Button's tint, so each state's look comes only from
        /// the image swaps. TextPressColor is the label colour with RGB scaled by 0.8 and alpha
        /// kept, e.g. white becomes (0.8, 0.8, 0.8, 1).
        /// </summary>
        public virtual void Awake()
        {
            canvasGroup = GetComponent<CanvasGroup>();

            ColorBlock colorBlock = new ColorBlock
            {
                colorMultiplier = 1,
                fadeDuration = 0.1f,
                normalColor = Color.white,
                highlightedColor = Color.white,
                pressedColor = Color.white,
                disabledColor = Color.white,
                selectedColor = Color.white
            };

            TargetButton.colors = colorBlock;
            NormalImageOriginePos = Icon.NormalImage.gameObject.GetComponent<RectTransform>().anchoredPosition;
            NormalGrayImageOriginePos = Icon.NormalImage_Gray.gameObject.GetComponent<RectTransform>().anchoredPosition;
            TextNormalColor = ButtonText.color;
            TextPressColor = ButtonText.color * new Vector4(0.8f, 0.8f, 0.8f, 1);

            firstInit();
        }

        /// <summary>
        /// Sets the colour idle look without touching the gray images, which keep their Inspector
        /// state until Initialize.
        /// </summary>
        private void firstInit()
        {
            TargetButton.targetGraphic = Icon.NormalImage;
            Icon.NormalImage.gameObject.SetActive(true);
            Icon.PressImage.gameObject.SetActive(false);
            Icon.HoverImage.gameObject.SetActive(false);
            ButtonText.gameObject.SetActive(true);
            ButtonText.color = TextNormalColor;
        }
        /// <summary>
        /// Turns raycasts off while the look is rebuilt, and turns them back on only when a normal
        /// image RectTransform is found. In that case it also resets that image's scale to 1 and
        /// plays the Lobby_LevelCreate sound.
        /// </summary>
        public void Initialize(float productionDelayTime = 0.15f)
        {
            canvasGroup.blocksRaycasts = false;

            if (IsEventActive == true)
            {
                Icon.NormalImage.gameObject.SetActive(true);
                Icon.PressImage.gameObject.SetActive(false);
                Icon.NormalImage_Gray.gameObject.SetActive(false);
                Icon.PressImage_Gray.gameObject.SetActive(false);
                Icon.HoverImage.gameObject.SetActive(false);
                TargetButton.targetGraphic = Icon.NormalImage;
            }
            else
            {
                Icon.NormalImage.gameObject.SetActive(false);
                Icon.PressImage.gameObject.SetActive(false);
                Icon.NormalImage_Gray.gameObject.SetActive(true);
                Icon.PressImage_Gray.gameObject.SetActive(false);
                Icon.HoverImage.gameObject.SetActive(false);
                TargetButton.targetGraphic = Icon.NormalImage_Gray;
            }

            int currentStageNum = JSingleton<FtWindowManager>.Instance.Lobby.InnerData.StageIndex;

            int mySubStage = MySubStageIndex + 1;

            ButtonText.text = $"{mySubStage}";

            // Prefers the colour image's RectTransform and falls back to the gray one; if neither
            // is assigned, raycasts stay off and no sound plays.
            RectTransform rt = null;

            if (null != Icon.NormalImage)
                rt = Icon.NormalImage.gameObject.GetComponent<RectTransform>();
            else if (null != Icon.NormalImage_Gray)
                rt = Icon.NormalImage_Gray.gameObject.GetComponent<RectTransform>();


            if (null != rt)
            {
                rt.localScale = Vector3.one;
                canvasGroup.blocksRaycasts = true;

                JSoundManager.Instance.PlayEffectSync("Lobby_LevelCreate");
            }
        }

        /// <summary>
        /// Shows the hover overlay over the normal image of the current set and resets the label to
        /// its normal colour.
        /// </summary>
        public virtual void OnEvent_PointerEnter()
        {
            if (IsEventActive == true)
            {
                Icon.NormalImage.gameObject.SetActive(true);
                Icon.HoverImage.gameObject.SetActive(true);
                TargetButton.targetGraphic = Icon.NormalImage;
                Icon.PressImage.gameObject.SetActive(false);
                Icon.PressImage_Gray.gameObject.SetActive(false);
                Icon.NormalImage_Gray.gameObject.SetActive(false);
            }
            else
            {
                Icon.NormalImage_Gray.gameObject.SetActive(true);
                TargetButton.targetGraphic = Icon.NormalImage_Gray;
                Icon.HoverImage.gameObject.SetActive(true);
                Icon.PressImage.gameObject.SetActive(false);
                Icon.PressImage_Gray.gameObject.SetActive(false);
                Icon.NormalImage.gameObject.SetActive(false);
            }

            ButtonText.color = TextNormalColor;

            if (false == String.IsNullOrEmpty(HoverSoundName))
            {
                JSoundManager.Instance.PlayEffectSync(HoverSoundName);
            }
        }

        /// <summary>
        /// Switches to the pressed image of the current set, keeps the hover overlay on, darkens
        /// the label and plays the click sound; the gray set gets the same pressed look and sound.
        /// </summary>
        public virtual void OnEvent_PointerDown()
        {
            if (IsEventActive == true)
            {
                Icon.PressImage.gameObject.SetActive(true);
                Icon.HoverImage.gameObject.SetActive(true);
                TargetButton.targetGraphic = Icon.PressImage;
                Icon.NormalImage.gameObject.SetActive(false);
                Icon.PressImage_Gray.gameObject.SetActive(false);
                Icon.NormalImage_Gray.gameObject.SetActive(false);
            }
            else
            {
                Icon.PressImage_Gray.gameObject.SetActive(true);
                TargetButton.targetGraphic = Icon.PressImage_Gray;
                Icon.HoverImage.gameObject.SetActive(true);
                Icon.NormalImage.gameObject.SetActive(false);
                Icon.NormalImage_Gray.gameObject.SetActive(false);
                Icon.PressImage.gameObject.SetActive(false);
            }

            ButtonText.color = TextPressColor;


            if (false == String.IsNullOrEmpty(ClickSoundName))
            {
                JSoundManager.Instance.PlayEffectSync(ClickSoundName);
            } 
        }

        /// <summary>
        /// Returns to the normal image of the current set and hides the hover overlay.
        /// </summary>
        public virtual void OnEvent_PointerExit()
        {
            if (IsEventActive == true)
            {
                Icon.NormalImage.gameObject.SetActive(true);
                TargetButton.targetGraphic = Icon.NormalImage;
                Icon.HoverImage.gameObject.SetActive(false);
                Icon.PressImage.gameObject.SetActive(false);
                Icon.PressImage_Gray.gameObject.SetActive(false);
                Icon.NormalImage_Gray.gameObject.SetActive(false);
            }
            else
            {
                Icon.NormalImage_Gray.gameObject.SetActive(true);
                TargetButton.targetGraphic = Icon.NormalImage_Gray;
                Icon.HoverImage.gameObject.SetActive(false);
                Icon.PressImage.gameObject.SetActive(false);
                Icon.PressImage_Gray.gameObject.SetActive(false);
                Icon.NormalImage.gameObject.SetActive(false);
            }

            ButtonText.color = TextNormalColor;
        }
        /// <summary>
        /// Returns to the normal image but leaves HoverImage as it is, so after a release with the
        /// pointer still over the button, the hover overlay stays shown.
        /// </summary>
        public virtual void OnEvent_PointerUp()
        {
            if (IsEventActive == true)
            {
                Icon.NormalImage.gameObject.SetActive(true);
                TargetButton.targetGraphic = Icon.NormalImage;
                Icon.PressImage.gameObject.SetActive(false);
                Icon.NormalImage_Gray.gameObject.SetActive(false);
                Icon.PressImage_Gray.gameObject.SetActive(false);
            }
            else
            {
                Icon.NormalImage_Gray.gameObject.SetActive(true);
                TargetButton.targetGraphic = Icon.NormalImage_Gray;
                Icon.NormalImage.gameObject.SetActive(false);
                Icon.PressImage.gameObject.SetActive(false);
                Icon.PressImage_Gray.gameObject.SetActive(false);
            }

            ButtonText.color = TextNormalColor;
        }
    }
}
