/*
 * Turns a Button into an image-swapping control. On Awake it attaches pointer enter, exit, down
 * and up listeners and finds its child images and texts by GameObject name. Each visual state is
 * then shown by switching those children on and off, and the Button's ColorBlock is forced to
 * white so no tint is added on top. onInit runs at the end of setup and on every enable, and
 * resets the button to its normal look. The virtual pointer handlers also play optional hover and
 * click sounds when the matching name fields are non-empty.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Zensator.DreamTower
{
    public class FtButton_Upgrade : MonoBehaviour
    {
        [Serializable]
        public class NSEtting
        {
            [HideInInspector] public string Name_ImageNormal = "Img_Normal";
            [HideInInspector] public string Name_ImagePress = "Img_Press";
            [HideInInspector] public string Name_ImageHover = "Img_Hover";
            
            [HideInInspector] public string Name_TextImageNormal = "Img_Text";
            [HideInInspector] public string Name_TextImagePress = "Img_Text_Press";
            
            [HideInInspector] public string Name_Text = "Tx_Normal";
            [HideInInspector] public string Name_TextPress = "Tx_Press";
            
            public string HoverSoundName;
            public string PressSoundName;
        }

        /// <summary>
        /// MyButton is always overwritten by setBaseComponent. Each image or text field is
        /// overwritten only when a child with the matching name is found, and otherwise keeps
        /// whatever it held.
        /// </summary>
        [Serializable]
        public class NBase
        {
            public Button MyButton;
            public Image NormalImage;
            public Image PressImage;
            public Image HoverImage;

            public Image NormalTextImage;
            public Image PressTextImage;

            public Text TextNormal;
            public Text TextPress;
        }

        public NSEtting Setting = new NSEtting();
        public NBase Base = new NBase();

        public string ClickSoundName;
        public string HoverSoundName;

        #region Monobehavior
        /// <summary>
        /// On an active object Unity runs Awake before the first OnEnable, so Base is filled before
        /// OnEnable's onInit reads it. An override must call base.Awake to keep that order.
        /// </summary>
        public virtual void Awake()
        {
            initialize();
        }

        /// <summary>
        /// A button disabled mid-press or mid-hover comes back showing its normal images.
        /// </summary>
        private void OnEnable()
        {
            onInit();
        }
        #endregion

        #region Initialize
        private void initialize()
        {
            addEventTrigger();
            setBaseComponent();
        }

        private void addEventTrigger()
        {
            // Adds a new EventTrigger on each call, so initialize must run once per object or
            // every handler fires once per trigger. The lambdas cast BaseEventData to
            // PointerEventData, which is what the EventSystem passes for these pointer events.
            EventTrigger eventTrigger = this.gameObject.AddComponent<EventTrigger>();

            EventTrigger.Entry enterEntry = new EventTrigger.Entry();
            enterEntry.eventID = EventTriggerType.PointerEnter;
            enterEntry.callback.AddListener((data) => { OnEvent_PointerEnter((PointerEventData)data); });

            EventTrigger.Entry exitEntry = new EventTrigger.Entry();
            exitEntry.eventID = EventTriggerType.PointerExit;
            exitEntry.callback.AddListener((data) => { OnEvent_PointerExit((PointerEventData)data); });

            EventTrigger.Entry downEntry = new EventTrigger.Entry();
            downEntry.eventID = EventTriggerType.PointerDown;
            downEntry.callback.AddListener((data) => { OnEvent_PointerDown((PointerEventData)data); });

            EventTrigger.Entry upEntry = new EventTrigger.Entry();
            upEntry.eventID = EventTriggerType.PointerUp;
            upEntry.callback.AddListener((data) => { OnEvent_PointerUp((PointerEventData)data); });

            eventTrigger.triggers.Add(enterEntry);
            eventTrigger.triggers.Add(exitEntry);
            eventTrigger.triggers.Add(downEntry);
            eventTrigger.triggers.Add(upEntry);
        }

        public void setBaseComponent()
        {
            Base.MyButton = this.GetComponent<Button>();

            // The true argument includes inactive children, which the press and hover images
            // usually are. The search also covers the button's own GameObject, and when two
            // objects share a name the later one in the array wins.
            Image[] components_Image = Base.MyButton.gameObject.GetComponentsInChildren<Image>(true);
            for (int i = 0; i < components_Image.Length; i++)
            {
                Image img = components_Image[i];
                if (img.gameObject.name == Setting.Name_ImageNormal)
                {
                    Base.NormalImage = img;
                }
                else if (img.gameObject.name == Setting.Name_ImagePress)
                {
                    Base.PressImage = img;
                }
                else if (img.gameObject.name == Setting.Name_TextImageNormal)
                {
                    Base.NormalTextImage = img;
                }
                else if (img.gameObject.name == Setting.Name_TextImagePress)
                {
                    Base.PressTextImage = img;
                }
                else if (img.gameObject.name == Setting.Name_ImageHover)
                {
                    Base.HoverImage = img;
                }
            }

            Text[] components_Text = Base.MyButton.gameObject.GetComponentsInChildren<Text>(true);
            for (int i = 0; i < components_Text.Length; i++)
            {
                Text txt = components_Text[i];
                if (txt.gameObject.name == Setting.Name_Text)
                {
                    Base.TextNormal = txt;
                }
                else if (txt.gameObject.name == Setting.Name_TextPress)
                {
                    Base.TextPress = txt;
                }
            }


            // A new ColorBlock starts with every field zero, so each one is set here. With all
            // states white and multiplier 1, the Button's transition leaves the graphic untinted.
            ColorBlock cb = new ColorBlock();
            cb.colorMultiplier = 1.0f;
            cb.fadeDuration = 0.1f;
            cb.normalColor = Color.white;
            cb.highlightedColor = Color.white;
            cb.pressedColor = Color.white;
            cb.disabledColor = Color.white;
            cb.selectedColor = Color.white;
            Base.MyButton.colors = cb;

            onInit();
        }

        public void onInit()
        {
            // NormalImage, PressImage and HoverImage are used without null checks, so children
            // with those three names must exist. The text objects are optional and are skipped
            // when null.
            Base.MyButton.targetGraphic = Base.NormalImage;
            Base.NormalImage.gameObject.SetActive(true);
            Base.PressImage.gameObject.SetActive(false);
            Base.HoverImage.gameObject.SetActive(false);

            Base.TextNormal?.gameObject.SetActive(true);
            Base.NormalTextImage?.gameObject.SetActive(true);

            Base.PressTextImage?.gameObject.SetActive(false);
            Base.TextPress?.gameObject.SetActive(false);
        }
        #endregion

        #region User Event Callback
        /// <summary>
        /// Hover shows the normal look with the hover image on top, while the normal image stays
        /// the target graphic.
        /// </summary>
        public virtual void OnEvent_PointerEnter(PointerEventData data)
        {
            Base.NormalImage?.gameObject.SetActive(true);
            Base.NormalTextImage?.gameObject.SetActive(true);
            Base.TextNormal?.gameObject.SetActive(true);

            Base.HoverImage?.gameObject.SetActive(true);
            Base.MyButton.targetGraphic = Base.NormalImage;

            Base.PressImage?.gameObject.SetActive(false);
            Base.PressTextImage?.gameObject.SetActive(false);
            Base.TextPress?.gameObject.SetActive(false);

            if(string.IsNullOrEmpty(HoverSoundName) == false)
            {
                JSoundManager.Instance.PlayEffectSync(HoverSoundName, 1f, 0);
            }
        }

        /// <summary>
        /// Besides onInit, this is the only handler that turns the hover image off.
        /// </summary>
        public virtual void OnEvent_PointerExit(PointerEventData data)
        {
            Base.NormalImage?.gameObject.SetActive(true);
            Base.NormalTextImage?.gameObject.SetActive(true);
            Base.TextNormal?.gameObject.SetActive(true);

            Base.MyButton.targetGraphic = Base.NormalImage;

            Base.HoverImage?.gameObject.SetActive(false);
            Base.PressImage?.gameObject.SetActive(false);
            Base.PressTextImage?.gameObject.SetActive(false);
            Base.TextPress?.gameObject.SetActive(false);
        }
        

        /// <summary>
        /// The press versions replace the normal image, text image and text, and the hover image
        /// stays on. The click sound plays on pointer down, not on release.
        /// </summary>
        public virtual void OnEvent_PointerDown(PointerEventData data)
        {
            Base.NormalImage?.gameObject.SetActive(false);
            Base.NormalTextImage?.gameObject.SetActive(false);
            Base.TextNormal?.gameObject.SetActive(false);

            Base.MyButton.targetGraphic = Base.PressImage;

            Base.HoverImage?.gameObject.SetActive(true);
            Base.PressImage?.gameObject.SetActive(true);
            Base.PressTextImage?.gameObject.SetActive(true);
            Base.TextPress?.gameObject.SetActive(true);

            if (string.IsNullOrEmpty(ClickSoundName) == false)
            {
                JSoundManager.Instance.PlayEffectSync(ClickSoundName, 1f, 0);
            }
        }

        /// <summary>
        /// HoverImage is left as it is, so the overlay that PointerDown turned on stays until
        /// PointerExit hides it.
        /// </summary>
        public virtual void OnEvent_PointerUp(PointerEventData data)
        {
            Base.NormalImage?.gameObject.SetActive(true);
            Base.NormalTextImage?.gameObject.SetActive(true);
            Base.TextNormal?.gameObject.SetActive(true);

            Base.MyButton.targetGraphic = Base.NormalImage;

            Base.PressImage?.gameObject.SetActive(false);
            Base.PressTextImage?.gameObject.SetActive(false);
            Base.TextPress?.gameObject.SetActive(false);
        }
        #endregion
    }
}
