/*
 * Drives one quiz answer button in one of two forms: a four-choice button that shows its answer as
 * text, or an O/X button that shows one image of an O pair or an X pair. Awake records the
 * button's resting anchored position and label colours and resets the images to their idle state.
 * Initialize then stores the answer type and value, and the pointer handlers read these to swap
 * between the normal and pressed images. OpenButton and CloseButton tween the button between the
 * Production start and resting position and scale. MarkerOn plays the result mark sequence and
 * then hands the button list to the quiz popup's close coroutine, while IsAnimationPlaying stays
 * raised until each sequence's final callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

namespace Zensator.DreamTower
{
    /// <summary>
    /// The serialized groups Icon, Production and Data hold the scene references, the animation
    /// tuning and the current answer; the pointer handlers are virtual so a subclass can extend
    /// them.
    /// </summary>
    public class FtButton_QuizUI : MonoBehaviour
    {        
        /// <summary>
        /// Awake null-checks ButtonText and uses ?. on the optional images, but it dereferences
        /// TargetButton, Mark_O and Mark_X directly, so those three must be assigned.
        /// </summary>
        [Serializable]
        public class NIcon
        {
            /// <summary>
            /// Awake overwrites this from the Button's own RectTransform, so any Inspector value is
            /// replaced; OpenButton, CloseButton and MarkerOn animate it.
            /// </summary>
            public RectTransform TargetButtonRt;
            public Button TargetButton;

            public Image NormalImage;
            public Image PressImage;
            public Text ButtonText;
            /// <summary>
            /// Captured from ButtonText in Awake; TextPressColor is that colour with RGB scaled by
            /// 0.8 and alpha kept, e.g. (1, 0.5, 0, 1) becomes (0.8, 0.4, 0, 1).
            /// </summary>
            [HideInInspector] public Color TextNormalColor;
            [HideInInspector] public Color TextPressColor;
            /// <summary>
            /// O/X images: the plain one shows while idle or released, the _Press one while held,
            /// and the handlers pick which pair by comparing AnswerValue with "O" or "X".
            /// </summary>
            public Image OImage;
            public Image OImage_Press;
            public Image XImage;
            public Image XImage_Press;
            /// <summary>
            /// Faded in and out by MarkerOn: Mark_O when the result is true, Mark_X when it is
            /// false.
            /// </summary>
            public Image Mark_O;
            public Image Mark_X;
        }
        [Serializable]
        public class NProduction
        {
            /// <summary>
            /// Set true when OpenButton, CloseButton or MarkerOn starts, and set false in the last
            /// OnComplete of that sequence; this class only writes it.
            /// </summary>
            [ReadOnly] public bool IsAnimationPlaying = false;
            /// <summary>
            /// Resting anchored position, recorded in Awake before any tween has moved the button.
            /// </summary>
            [ReadOnly] public Vector2 OriPos;
            /// <summary>
            /// Position and scale the button grows from when opening and shrinks to when closing;
            /// with the zero default scale, the button is invisible at that end.
            /// </summary>
            public Vector2 StartPos = Vector2.zero;
            public Vector2 StartScale = Vector2.zero;
            public Vector2 OriScale = Vector2.one;
            /// <summary>
            /// Duration in seconds of both the move tween and the scale tween in OpenButton and
            /// CloseButton.
            /// </summary>
            public float MoveTime = 0.75f;
            public float TextTime_Pick = 0.5f;
            public float FadeTime_OX = 0.5f;
        }
        /// <summary>
        /// MAX also serves as the unset value: Data starts with it, and Initialize and the pointer
        /// handlers ignore a button of this type.
        /// </summary>
        public enum eButtonType
        {
            Pick4 = 0,
            OX,
            MAX
        }
        [Serializable]
        public class NData
        {
            /// <summary>
            /// Stays MAX, and AnswerValue stays empty, until Initialize receives valid input; the
            /// pointer handlers do nothing in that state.
            /// </summary>
            public eButtonType ButtonType = eButtonType.MAX;
            public string AnswerValue = "";
        }        
        public NIcon Icon = new();
        public NProduction Production = new NProduction();
        public NData Data  = new NData();

        /// <summary>
        /// Returns this component's own RectTransform, which is not the same as Icon.TargetButtonRt
        /// when the Button sits on a child object.
        /// </summary>
        public RectTransform GetRectTransform() => gameObject.GetComponent<RectTransform>();
        /// <summary>
        /// Every ColorBlock state is white, so the Button's built-in tint changes nothing; the look
        /// of each state comes from the image swaps in the handlers.
        /// </summary>
        public virtual void Awake()
        {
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
            Icon.TargetButton.colors = colorBlock;

            // Captures the label colour before anything changes it, so that OnEvent_PointerUp and
            // OnEvent_PointerExit can restore it later.
            if (null != Icon.ButtonText)
            {
                Icon.TextNormalColor = Icon.ButtonText.color;
                Icon.TextPressColor = Icon.ButtonText.color * new Vector4(0.8f, 0.8f, 0.8f, 1);
            }
             
            // The O/X images stay hidden until Initialize chooses which one to show.
            Icon.OImage?.gameObject.SetActive(false); 

            Icon.XImage?.gameObject.SetActive(false);

            Icon.OImage_Press?.gameObject.SetActive(false);

            Icon.XImage_Press?.gameObject.SetActive(false);

            // The Button's transition graphic follows whichever image is visible; the pointer
            // handlers reassign it on each swap.
            Icon.TargetButton.targetGraphic = Icon.NormalImage;

            Icon.NormalImage?.gameObject.SetActive(true);

            Icon.PressImage?.gameObject.SetActive(false); 

            if (null != Icon.ButtonText)
            {
                Icon.ButtonText?.gameObject.SetActive(true);
                Icon.ButtonText.color = Icon.TextNormalColor;
            }

            Icon.Mark_O.gameObject.SetActive(false);
            Icon.Mark_X.gameObject.SetActive(false);

            // OpenButton and CloseButton use this recorded position as the resting point, so Awake
            // must run before either is first called.
            RectTransform rt = Icon.TargetButton.gameObject.GetComponent<RectTransform>();
            Production.OriPos = rt.anchoredPosition;
            Icon.TargetButtonRt = rt;
        }
        /// <summary>
        /// Returns early on an empty value or the MAX type, leaving the previous Data and visuals
        /// unchanged. For OX, the value must be exactly "O" or "X" (the comparison is
        /// case-sensitive); any other text hides the label and leaves the images as they were.
        /// </summary>
        public void Initialize(eButtonType type, string strData)
        {
            if (string.IsNullOrEmpty(strData) || type == eButtonType.MAX)
                return;

            Data.ButtonType = type;
            Data.AnswerValue = strData;

            switch (type)
            {
                // Pick4 shows the answer string itself as the label, e.g. strData "Paris" puts
                // Paris on the button.
                case eButtonType.Pick4:
                    
                    {
                        Icon.ButtonText.gameObject.SetActive(true);
                        Icon.ButtonText.text = strData;
                    }
                    break;
                case eButtonType.OX:
                    {
                        Icon.ButtonText?.gameObject.SetActive(false);
                        if (strData == "O")
                        {
                            Icon.OImage.gameObject.SetActive(true);
                            Icon.XImage.gameObject.SetActive(false);
                            Icon.OImage_Press.gameObject.SetActive(false);
                            Icon.XImage_Press.gameObject.SetActive(false); 
                        }
                        if (strData == "X")
                        {
                            Icon.OImage.gameObject.SetActive(false);
                            Icon.XImage.gameObject.SetActive(true); 
                            Icon.OImage_Press.gameObject.SetActive(false);
                            Icon.XImage_Press.gameObject.SetActive(false);
                        }

                    }
                    break;
                default: break;
            }

            // Clears any result mark left over from a previous question when the same button is
            // initialised again.
            Icon.Mark_O.gameObject.SetActive(false);
            Icon.Mark_X.gameObject.SetActive(false);
        }
        /// <summary>
        /// Snaps the button to StartPos and StartScale, then tweens it back to its resting position
        /// and scale. The scale tween waits 1.2 times as long as the move, e.g. delayTime 0.5
        /// delays the move by 0.5 s and the scale by 0.6 s. Because the scale tween finishes last,
        /// its OnComplete clears IsAnimationPlaying.
        /// </summary>
        public void OpenButton(float delayTime = 0.0f)
        {
            Production.IsAnimationPlaying = true;

            // Activates the object before the tweens so the button is visible while it animates
            // in.
            gameObject.SetActive(true);

            var rt = Icon.TargetButtonRt;

            rt.localScale = Production.StartScale;
            rt.anchoredPosition = Production.StartPos;

            rt.DOAnchorPos(Production.OriPos, Production.MoveTime)
                .SetDelay(delayTime)
                .SetEase(Ease.InOutCubic);

            rt.DOScale(Production.OriScale, Production.MoveTime)
                .SetDelay(delayTime * 1.2f)
                .SetEase(Ease.InOutCubic)
                .OnComplete(() => {
                    Production.IsAnimationPlaying = false;
                });
        }
        /// <summary>
        /// Snaps the button to its resting state and tweens it to StartPos and StartScale, using
        /// the same 1.2× delay stagger as OpenButton; the object stays active afterwards, only
        /// scaled to StartScale.
        /// </summary>
        public void CloseButton(float delayTime = 0.0f)
        {
            Production.IsAnimationPlaying = true;

            var rt = Icon.TargetButtonRt;

            rt.localScale = Production.OriScale;
            rt.anchoredPosition = Production.OriPos;

            rt.DOAnchorPos(Production.StartPos, Production.MoveTime)
                .SetDelay(delayTime)
                .SetEase(Ease.InOutCubic);

            rt.DOScale(Production.StartScale, Production.MoveTime)
                .SetDelay(delayTime * 1.2f)
                .SetEase(Ease.InOutCubic)
                .OnComplete(() => {
                    Production.IsAnimationPlaying = false;
                });
        }
        /// <summary>
        /// Chains three tweens: the mark fades in over 0.2 s, the button shakes horizontally by up
        /// to 10 units for 0.5 s, and the mark fades out over 0.2 s. Only after the last fade does
        /// it clear IsAnimationPlaying and start the quiz popup's CloseQuestButton coroutine on
        /// this component with curButtonLst. Unity runs coroutines only on active objects, so this
        /// object must stay active until then.
        /// </summary>
        public void MarkerOn(bool result, List<FtButton_QuizUI> curButtonLst)
        {
            Production.IsAnimationPlaying = true;

            Image targetMark = null;

            if (result)
                targetMark = Icon.Mark_O;
            else
                targetMark = Icon.Mark_X;

            targetMark.gameObject.SetActive(true);

            // Sets alpha to 0 so the fade-in starts from invisible, even if the mark kept a
            // visible alpha from the Inspector.
            Color color = targetMark.color;
            color.a = 0.0f;
            targetMark.color = color;

            targetMark.DOFade(1.0f, 0.2f)
                      .OnComplete(() => {
                          // DOPunchAnchorPos with vibrato 25 and elasticity 1 oscillates around
                          // the current anchored position and comes back to it.
                          Icon.TargetButtonRt.DOPunchAnchorPos(new Vector2(10f, 0f), 0.5f, 25, 1)
                              .SetEase(Ease.InExpo)
                              .OnComplete(() => {
                                  targetMark.DOFade(0.0f, 0.2f)
                                                .OnComplete(() => {
                                                    Production.IsAnimationPlaying = false; 

                                                    FtPopup_InGame_Quiz quizpopup = JSingleton<FtWindowManager>.Instance.InGame.Popup.Quiz;
                                                    StartCoroutine(quizpopup.CloseQuestButton(curButtonLst));

                                                    // Hides the mark once the coroutine has started; its
                                                    // alpha is already 0 by this point.
                                                    targetMark.gameObject.SetActive(false);
                                                });
                              });
                      });
        }
        /// <summary>
        /// Swaps to the pressed look: PressImage replaces NormalImage as the visible image and
        /// transition graphic, Pick4 darkens the label to TextPressColor, and OX shows the _Press
        /// image of its answer.
        /// </summary>
        public virtual void OnEvent_PointerDown()
        {
            if (string.IsNullOrEmpty(Data.AnswerValue) || Data.ButtonType == eButtonType.MAX)
                return;

            Icon.PressImage.gameObject.SetActive(true);
            Icon.TargetButton.targetGraphic = Icon.PressImage;

            Icon.NormalImage.gameObject.SetActive(false);
            switch (Data.ButtonType)
            {
                case eButtonType.Pick4:
                    {
                        Icon.ButtonText.color = Icon.TextPressColor;
                    }
                    break;
                case eButtonType.OX:
                    {
                        Icon.ButtonText?.gameObject.SetActive(false);

                        if (Data.AnswerValue == "O")
                        {
                            Icon.OImage_Press.gameObject.SetActive(true);
                            Icon.XImage_Press.gameObject.SetActive(false); 
                            Icon.OImage.gameObject.SetActive(false);
                            Icon.XImage.gameObject.SetActive(false);
                        }
                        if (Data.AnswerValue == "X")
                        {
                            Icon.OImage_Press.gameObject.SetActive(false);
                            Icon.XImage_Press.gameObject.SetActive(true);
                            Icon.OImage.gameObject.SetActive(false);
                            Icon.XImage.gameObject.SetActive(false);
                        }

                    }
                    break;
                default: break;
            }
             
        }
        /// <summary>
        /// Restores the idle look set by Initialize, so dragging off a held button undoes
        /// OnEvent_PointerDown; the body is the same as OnEvent_PointerUp.
        /// </summary>
        public virtual void OnEvent_PointerExit()
        {
            if (string.IsNullOrEmpty(Data.AnswerValue) || Data.ButtonType == eButtonType.MAX)
                return;

            Icon.NormalImage.gameObject.SetActive(true);
            Icon.TargetButton.targetGraphic = Icon.NormalImage;

            Icon.PressImage.gameObject.SetActive(false);
            
            switch (Data.ButtonType)
            {
                case eButtonType.Pick4:
                    {
                        Icon.ButtonText.color = Icon.TextNormalColor;
                    }
                    break;
                case eButtonType.OX:
                    {
                        Icon.ButtonText?.gameObject.SetActive(false);

                        if (Data.AnswerValue == "O")
                        {
                            Icon.OImage_Press.gameObject.SetActive(false);
                            Icon.XImage_Press.gameObject.SetActive(false);
                            Icon.OImage.gameObject.SetActive(true);
                            Icon.XImage.gameObject.SetActive(false);
                        }
                        if (Data.AnswerValue == "X")
                        {
                            Icon.OImage_Press.gameObject.SetActive(false);
                            Icon.XImage_Press.gameObject.SetActive(false);
                            Icon.OImage.gameObject.SetActive(false);
                            Icon.XImage.gameObject.SetActive(true);
                        }
                    }
                    break;
                default: break;
            }
        } 
        /// <summary>
        /// Uses the same restore as OnEvent_PointerExit, so a release leaves the button in its idle
        /// look; this handler does no answer handling.
        /// </summary>
        public virtual void OnEvent_PointerUp()
        {
            if (string.IsNullOrEmpty(Data.AnswerValue) || Data.ButtonType == eButtonType.MAX)
                return;

            Icon.NormalImage.gameObject.SetActive(true);
            Icon.TargetButton.targetGraphic = Icon.NormalImage; 

            Icon.PressImage.gameObject.SetActive(false);
            
            switch (Data.ButtonType)
            {
                case eButtonType.Pick4:
                    {
                        Icon.ButtonText.color = Icon.TextNormalColor;
                    }
                    break;
                case eButtonType.OX:
                    {
                        Icon.ButtonText?.gameObject.SetActive(false);

                        if (Data.AnswerValue == "O")
                        {
                            Icon.OImage_Press.gameObject.SetActive(false);
                            Icon.XImage_Press.gameObject.SetActive(false);
                            Icon.OImage.gameObject.SetActive(true);
                            Icon.XImage.gameObject.SetActive(false);
                        }
                        if (Data.AnswerValue == "X")
                        {
                            Icon.OImage_Press.gameObject.SetActive(false);
                            Icon.XImage_Press.gameObject.SetActive(false);
                            Icon.OImage.gameObject.SetActive(false);
                            Icon.XImage.gameObject.SetActive(true);
                        }
                    }
                    break;
                default: break;
            }
        } 
    }
}
