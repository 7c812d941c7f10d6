/*
 * Drives a uGUI Button's look by switching named child objects on and off instead of tinting. On
 * Awake it attaches an EventTrigger that routes pointer enter, exit, down and up to the virtual
 * OnEvent_ handlers. It then scans the button's hierarchy for Images and Texts whose names are
 * held in Setting and stores them in Base. onInit shows the normal set and hides the press and
 * hover sets, and it runs again on every OnEnable. The handlers swap which set is visible, move
 * the button's targetGraphic, and play a sound on enter and on down.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Zensator.DreamTower
{
    public class FtButton_Construct : MonoBehaviour
    {
        /// <summary>
        /// Child GameObject names searched for by setBaseComponent; matching is exact,
        /// case-sensitive string equality, so a renamed child is simply left unassigned.
        /// </summary>
        [System.Serializable]
        public class NSEtting
        {
            /// <summary>
            /// HideInInspector keeps these serialized but not editable in the Inspector.
            /// </summary>
            [HideInInspector]
            public string Name_ImageNormal = "Img_Normal";
            [HideInInspector]
            public string Name_ImagePress = "Img_Press";
            [HideInInspector]
            public string Name_ImageHover = "Img_Hover";
            [HideInInspector]
            public string Name_TextImageNormal = "Img_Text";
            [HideInInspector]
            public string Name_TextImagePress = "Img_Text_Press";
            [HideInInspector]
            public string Name_Text = "Tx_Normal";
            [HideInInspector]
            public string Name_TextPress = "Tx_Press";

            public string HoverSoundName;
            public string PressSoundName;
        }
        /// <summary>
        /// Read by the pointer-down and pointer-enter handlers; a null or empty name skips the
        /// sound.
        /// </summary>
        public string ClickSoundName;
        public string HoverSoundName;

        /// <summary>
        /// Filled at runtime by setBaseComponent; a field whose name finds no match keeps whatever
        /// value it already held, such as one assigned in the Inspector.
        /// </summary>
        [System.Serializable]
        public class NBase
        {
            //공통
            public Button MyButton;

            //Image
            public Image NormalImage;
            public Image PressImage;
            public Image HoverImage;
            public Image NormalTextImage;
            public Image PressTextImage;

            //Text
            public Text TextNormal;
            public Text TextPress;
        }

        public NSEtting Setting = new NSEtting();
        public NBase Base = new NBase();

        /// <summary>
        /// An override that skips the base call leaves no EventTrigger added and Base not looked
        /// up.
        /// </summary>
        public virtual void Awake()
        {
            initialize();
        }
        /// <summary>
        /// Unity runs Awake before the first OnEnable, so Base is filled by then and onInit runs
        /// twice on first activation; later re-enables reset the look, e.g. after the object was
        /// hidden while pressed.
        /// </summary>
        void OnEnable()
        {
            onInit();
        }

        void initialize()
        {
            addEventTrigger();
            setBaseComponent();
        }

        void addEventTrigger()
        {
            // Added at runtime, so the pointer callbacks exist only after Awake.
            EventTrigger eventTrigger = this.gameObject.AddComponent<EventTrigger>();

            EventTrigger.Entry entrypointerenter = new EventTrigger.Entry();
            entrypointerenter.eventID = EventTriggerType.PointerEnter;
            // EventTrigger hands callbacks a BaseEventData, which is a PointerEventData for
            // pointer event IDs, so the cast holds; calling the virtual method lets subclass
            // overrides receive the events.
            entrypointerenter.callback.AddListener((data) => { OnEvent_PointerEnter((PointerEventData)data); });

            EventTrigger.Entry entrypointerexit = new EventTrigger.Entry();
            entrypointerexit.eventID = EventTriggerType.PointerExit;
            entrypointerexit.callback.AddListener((data) => { OnEvent_PointerExit((PointerEventData)data); });

            EventTrigger.Entry entrypointerdown = new EventTrigger.Entry();
            entrypointerdown.eventID = EventTriggerType.PointerDown;
            entrypointerdown.callback.AddListener((data) => { OnEvent_PointerDown((PointerEventData)data); });

            EventTrigger.Entry entrypointerup = new EventTrigger.Entry();
            entrypointerup.eventID = EventTriggerType.PointerUp;
            entrypointerup.callback.AddListener((data) => { OnEvent_PointerUp((PointerEventData)data); });

            eventTrigger.triggers.Add(entrypointerenter);
            eventTrigger.triggers.Add(entrypointerexit);
            eventTrigger.triggers.Add(entrypointerdown);
            eventTrigger.triggers.Add(entrypointerup);
        }

        public void setBaseComponent()
        {
            // Needs a Button on this same GameObject; without one the child search throws on
            // Base.MyButton.
            Base.MyButton = this.GetComponent<Button>();

            //get images
            Image[] _imageCompoents = Base.MyButton.gameObject.GetComponentsInChildren<Image>(true);
            // The search includes inactive children, which matters because press and hover objects
            // start hidden, and it includes this GameObject itself. Through the else-if chain each
            // object fills at most one field; with duplicate names the last one visited wins.
            foreach (Image image_ in _imageCompoents)
            {
                if (image_.gameObject.name == Setting.Name_ImageNormal)
                {
                    Base.NormalImage = image_;
                }
                else if (image_.gameObject.name == Setting.Name_ImagePress)
                {
                    Base.PressImage = image_;
                }
                else if (image_.gameObject.name == Setting.Name_TextImageNormal)
                {
                    Base.NormalTextImage = image_;
                }
                else if (image_.gameObject.name == Setting.Name_TextImagePress)
                {
                    Base.PressTextImage = image_;
                }
                else if (image_.gameObject.name == Setting.Name_ImageHover)
                {
                    Base.HoverImage = image_;
                }
            }

            //Get Texts
            Text[] _textComponents = Base.MyButton.gameObject.GetComponentsInChildren<Text>(true);
            foreach (Text text_ in _textComponents)
            {
                if (text_.gameObject.name == Setting.Name_Text)
                {
                    Base.TextNormal = text_;
                }
                else if (text_.gameObject.name == Setting.Name_TextPress)
                {
                    Base.TextPress = text_;
                }
            }

            // A new ColorBlock is all zeros, and a zero multiplier would tint the target to
            // transparent black, so it is set to 1. With every state white, the tint transition
            // leaves the graphic unchanged and state shows through the toggled children.
            ColorBlock cb = new ColorBlock();
            cb.colorMultiplier = 1;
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
            // The normal, press and hover images are used without ?., so all three must have been
            // found or this throws; ?. on these Unity objects checks only for C# null, not for a
            // destroyed object.
            Base.MyButton.targetGraphic = Base.NormalImage;
            Base.NormalImage.gameObject.SetActive(true);
            Base.PressImage.gameObject.SetActive(false);
            Base.HoverImage.gameObject.SetActive(false);
            Base.TextNormal?.gameObject.SetActive(true);
            Base.NormalTextImage?.gameObject.SetActive(true);
            Base.PressTextImage?.gameObject.SetActive(false);
            Base.TextPress?.gameObject.SetActive(false);
        }

        /// <summary>
        /// The hover image is layered over the still-visible normal set, and press visuals are
        /// turned off.
        /// </summary>
        public virtual void OnEvent_PointerEnter(PointerEventData data)
        {
            Debug.Log("onevent_pointerEnter");

            //Normal
            Base.NormalImage?.gameObject.SetActive(true);
            Base.NormalTextImage?.gameObject.SetActive(true);
            Base.TextNormal?.gameObject.SetActive(true);

            //Hover
            Base.HoverImage?.gameObject.SetActive(true);
            Base.MyButton.targetGraphic = Base.NormalImage;

            //Off
            Base.PressImage?.gameObject.SetActive(false);
            Base.PressTextImage?.gameObject.SetActive(false);
            Base.TextPress?.gameObject.SetActive(false);

            //Sound
            if (!string.IsNullOrEmpty(HoverSoundName))
            {
                JSoundManager.Instance.PlayEffectSync(HoverSoundName, 1f, 0);
            }
        }

        public virtual void OnEvent_PointerExit(PointerEventData data)
        {
            Debug.Log("onevent_pointerExit");

            //Normal
            Base.NormalImage?.gameObject.SetActive(true);
            Base.NormalTextImage?.gameObject.SetActive(true);
            Base.TextNormal?.gameObject.SetActive(true);

            Base.MyButton.targetGraphic = Base.NormalImage;

            //Off
            Base.HoverImage?.gameObject.SetActive(false);
            Base.PressImage?.gameObject.SetActive(false);
            Base.PressTextImage?.gameObject.SetActive(false);
            Base.TextPress?.gameObject.SetActive(false);
        }

        /// <summary>
        /// Hides the normal set, shows the press set with hover, and points targetGraphic at
        /// PressImage. The click sound plays on press rather than on release, so it sounds even if
        /// the pointer is released outside the button.
        /// </summary>
        public virtual void OnEvent_PointerDown(PointerEventData data)
        {
            Debug.Log("onevent_pointerDown");

            //Normal Off
            Base.NormalImage?.gameObject.SetActive(false);
            Base.NormalTextImage?.gameObject.SetActive(false);
            Base.TextNormal?.gameObject.SetActive(false);

            //Press On
            Base.MyButton.targetGraphic = Base.PressImage;
            Base.HoverImage?.gameObject.SetActive(true);
            Base.PressImage?.gameObject.SetActive(true);
            Base.PressTextImage?.gameObject.SetActive(true);
            Base.TextPress?.gameObject.SetActive(true);

            //사운드
            if (!string.IsNullOrEmpty(ClickSoundName))
            {
                JSoundManager.Instance.PlayEffectSync(ClickSoundName, 1f, 0);
            }
        }

        /// <summary>
        /// Hover is left as it is: enter turns hover on, down keeps it on, and up restores normal
        /// but leaves hover on while the pointer stays over the button; only exit turns it off.
        /// </summary>
        public virtual void OnEvent_PointerUp(PointerEventData data)
        {
            Debug.Log("onevent_pointerUp");

            Base.NormalImage?.gameObject.SetActive(true);
            Base.NormalTextImage?.gameObject.SetActive(true);
            Base.TextNormal?.gameObject.SetActive(true);
            Base.MyButton.targetGraphic = Base.NormalImage;

            Base.PressImage?.gameObject.SetActive(false);
            Base.PressTextImage?.gameObject.SetActive(false);
            Base.TextPress?.gameObject.SetActive(false);
        }
    }
}
