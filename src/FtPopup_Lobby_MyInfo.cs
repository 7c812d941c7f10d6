/*
 * Animates the lobby's player-information popup, which holds eight info rows, and offers two ways
 * to open and close it. The height scheme, StartSetUp and EndSetUp, tweens Background between
 * BgStartSize and BgOrizineSize. It hides every row at the start of an open and shows them all at
 * the start of a close, and it blocks raycasts on Background's CanvasGroup until the tween
 * completes. update_Openning and update_Closing compare the height with one threshold per row, so
 * each row switches as the height passes it. The scale scheme, StartSetUp_Temp and EndSetUp_Temp,
 * instead scales a descendant named PopupBackground between zero and one, and it is the scheme the
 * lobby main popup uses to open this page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;
#region SetAlias
using Random = UnityEngine.Random;
using Vector3 = UnityEngine.Vector3;
using Vector2 = UnityEngine.Vector2;
using Color = UnityEngine.Color;
using Material = UnityEngine.Material;
using Transform = UnityEngine.Transform;
using Image = UnityEngine.UI.Image;
using Ease = DG.Tweening.Ease;
using List = System.Collections.Generic.List<object>;
using Dictionary = System.Collections.Generic.Dictionary<string, object>;
using ArrayList = System.Collections.ArrayList;
using RectTransform = UnityEngine.RectTransform;
using CanvasGroup = UnityEngine.CanvasGroup;
#endregion
namespace Zensator.DreamTower {
    /// <summary>
    /// FtPopup_Lobby_MyInfo.cs
    /// </summary>
    public class FtPopup_Lobby_MyInfo : JWindow_base {
                    [Serializable]
            public class NIcon {
                            public GameObject School;
                            public GameObject Grade;
                            public GameObject MyClass;
                            public GameObject Name;
                            public GameObject Number;
                            public GameObject Teacher;
                            public GameObject MaxScore;
                            public GameObject MaxStage;

                    /// <summary>
                    /// Returns the first Text in go or its descendants whose object is named Text;
                    /// because includeInactive is not passed, only active Text components are
                    /// searched.
                    /// </summary>
                    public Text GetComponentText(GameObject go) {
                            Text[] texts = go.GetComponentsInChildren<Text>();
                            int index = texts.FindIndex((Text text) => text.name == "Text");
                            return texts[index];
                    }
                    /// <summary>
                    /// These set all eight rows at once, and the completion callbacks use them to
                    /// force the final row state whatever the per-row checks did.
                    /// </summary>
                    public void All_Active() {
                            this.School.SetActive(true);
                            this.Grade.SetActive(true);
                            this.MyClass.SetActive(true);
                            this.Name.SetActive(true);
                            this.Number.SetActive(true);
                            this.Teacher.SetActive(true);
                            this.MaxScore.SetActive(true);
                            this.MaxStage.SetActive(true);
                    }
                    public void All_InActive() {
                            this.School.SetActive(false);
                            this.Grade.SetActive(false);
                            this.MyClass.SetActive(false);
                            this.Name.SetActive(false);
                            this.Number.SetActive(false);
                            this.Teacher.SetActive(false);
                            this.MaxScore.SetActive(false);
                            this.MaxStage.SetActive(false);
                    }
            }
            public Ease OpenCurveType = Ease.InOutCirc;
            public Ease CloseCurveType = Ease.InOutCirc;
            public FtWindow_Lobby Lobby;
            public NIcon Icon = new();
            public bool IsOpenning = true;
            public float ProductionTime = 0.3f;
            /// <summary>
            /// The full height is 759 and the collapsed height below is 70; every CutHeight value
            /// lies between them, so a complete tween crosses each row's threshold.
            /// </summary>
            public Vector2 BgOrizineSize = new Vector2(720, 759);
            public RectTransform Background; // 팝업 사이즈 조절
            public Vector2 BgStartSize = new Vector2(720, 70); // 적용 ->   StartSetUp 참조

            /// <summary>
            /// The thresholds rise in row order, so on open the rows appear from School at 180 up
            /// to MaxStage at 730, and on close they vanish in the reverse order.
            /// </summary>
            public float CutHeight_School = 180;
            public float CutHeight_Grade = 260;
            public float CutHeight_Class = 340;
            public float CutHeight_Name = 420;
            public float CutHeight_Number = 500;
            public float CutHeight_Teacher = 580;
            public float CutHeight_MaxScore = 640;
            public float CutHeight_MaxStage = 730;
            protected CanvasGroup canvasGroup;  // 적용 ->   StartSetUp 참조

            // 종료 진행중 표시
            public bool IsClosing = false;

                    protected Text T_School;
                    protected Text T_Grade;
                    protected Text T_MyClass;
                    protected Text T_Name;
                    protected Text T_Number;
                    protected Text T_Teacher;
                    protected Text T_MaxScore;
                    protected Text T_MaxStage;

        public override void Awake() {
        }

        private void Update() {
        }

        // 팝업 오픈 시작
        public void StartSetUp() {
            // The component is fetched again on each call, so either setup can run first;
            // Background must carry a CanvasGroup, or the next line throws.
            canvasGroup = this.Background.GetComponent<CanvasGroup>();
            canvasGroup.blocksRaycasts = false;
            // Starting from height 70 with all rows hidden lets the rows reappear one by one as
            // the height grows.
            Background.sizeDelta = BgStartSize;
            this.Icon.All_InActive();
            IsOpenning = true;
            IsClosing = false;
            // The completion callback snaps to the full size, shows every row and only then lets
            // input through.
            Background.DOSizeDelta(BgOrizineSize, ProductionTime, false).SetEase(OpenCurveType).OnComplete(() => {
                this.Icon.All_Active();
                Background.sizeDelta = BgOrizineSize;
                this.canvasGroup.blocksRaycasts = true;
                IsOpenning = false;
            });
        }

        // 팝업 종료
        public void EndSetUp() {
            canvasGroup = this.Background.GetComponent<CanvasGroup>();
            canvasGroup.blocksRaycasts = false;
            // Starting the close from full size with every row visible means a close requested
            // mid-open first jumps to the open state.
            Background.sizeDelta = BgOrizineSize;
            this.Icon.All_Active();
            IsOpenning = false;
            IsClosing = true;
            Background.DOSizeDelta(BgStartSize, ProductionTime, false).SetEase(CloseCurveType).OnComplete(() => {
                this.Icon.All_InActive();
                Background.sizeDelta = BgStartSize;
                this.canvasGroup.blocksRaycasts = false;
                IsClosing = false;
                // Deactivating the popup on completion hides it completely; it must be reactivated
                // before it is opened again.
                this.gameObject.SetActive(false);

            });
        }

                    /// <summary>
                    /// Each row is tested on its own; for example, at height 450 during an open,
                    /// School, Grade, Class and Name (thresholds 180 to 420) are shown, while
                    /// Number (500) and the rows after it stay hidden.
                    /// </summary>
                    private void update_Openning() {
                if (IsOpenning == false) return;
                // The comparison is strict, so a height of exactly 180 does not yet show School;
                // the activeSelf test keeps SetActive from repeating every frame.
                if (CutHeight_School < Background.sizeDelta.y && this.Icon.School.gameObject.activeSelf == false) {
                    this.Icon.School.SetActive(true);
                }
                if (CutHeight_Grade < Background.sizeDelta.y && this.Icon.Grade.gameObject.activeSelf == false) {
                    this.Icon.Grade.SetActive(true);
                }
                if (CutHeight_Class < Background.sizeDelta.y && this.Icon.MyClass.gameObject.activeSelf == false) {
                    this.Icon.MyClass.SetActive(true);
                }
                if (CutHeight_Name < Background.sizeDelta.y && this.Icon.Name.gameObject.activeSelf == false) {
                    this.Icon.Name.SetActive(true);
                }
                if (CutHeight_Number < Background.sizeDelta.y && this.Icon.Number.gameObject.activeSelf == false) {
                    this.Icon.Number.SetActive(true);
                }
                if (CutHeight_Teacher < Background.sizeDelta.y && this.Icon.Teacher.gameObject.activeSelf == false) {
                    this.Icon.Teacher.SetActive(true);
                }
                if (CutHeight_MaxScore < Background.sizeDelta.y && this.Icon.MaxScore.gameObject.activeSelf == false) {
                    this.Icon.MaxScore.SetActive(true);
                }
                if (CutHeight_MaxStage < Background.sizeDelta.y && this.Icon.MaxStage.gameObject.activeSelf == false) {
                    this.Icon.MaxStage.SetActive(true);
                }
            }

                /// <summary>
                /// For example, at height 600 during a close, MaxScore (640) and MaxStage (730) are
                /// hidden, while Teacher (580) and the rows before it stay visible until the height
                /// drops below their thresholds.
                /// </summary>
                private void update_Closing() {
                if (IsClosing == false) return;
                if (CutHeight_School > Background.sizeDelta.y && this.Icon.School.gameObject.activeSelf == true) {
                    this.Icon.School.SetActive(false);
                }
                if (CutHeight_Grade > Background.sizeDelta.y && this.Icon.Grade.gameObject.activeSelf == true) {
                    this.Icon.Grade.SetActive(false);
                }
                if (CutHeight_Class > Background.sizeDelta.y && this.Icon.MyClass.gameObject.activeSelf == true) {
                    this.Icon.MyClass.SetActive(false);
                }
                if (CutHeight_Name > Background.sizeDelta.y && this.Icon.Name.gameObject.activeSelf == true) {
                    this.Icon.Name.SetActive(false);
                }
                if (CutHeight_Number > Background.sizeDelta.y && this.Icon.Number.gameObject.activeSelf == true) {
                    this.Icon.Number.SetActive(false);
                }
                if (CutHeight_Teacher > Background.sizeDelta.y && this.Icon.Teacher.gameObject.activeSelf == true) {
                    this.Icon.Teacher.SetActive(false);
                }
                if (CutHeight_MaxScore > Background.sizeDelta.y && this.Icon.MaxScore.gameObject.activeSelf == true) {
                    this.Icon.MaxScore.SetActive(false);
                }
                if (CutHeight_MaxStage > Background.sizeDelta.y && this.Icon.MaxStage.gameObject.activeSelf == true) {
                    this.Icon.MaxStage.SetActive(false);
                }
            }

            /// <summary>
            /// Each close handler should pair with the open scheme that was used: this one shrinks
            /// Background's height, and the next one scales PopupBackground down.
            /// </summary>
            public void OnClick_PageCloseMyInfo() {
                this.EndSetUp();
            }

            public void OnClick_PageCloseMyInfoTemp() {
                this.EndSetUp_Temp();
            }

            /// <summary>
            /// (임시)
            /// </summary>
            #region (임시)
            public void StartSetUp_Temp() {
                // The background is searched on every call among the active descendants, the popup
                // itself included, and its object name must match PopupBackground exactly.
                var rectTransforms = this.gameObject.GetComponentsInChildren<RectTransform>();
                var BgIndex = rectTransforms.FindIndex((RectTransform rect) => "PopupBackground" == rect.gameObject.name);
                var Bg = rectTransforms[BgIndex];
                var cGroup = Bg.gameObject.GetComponent<CanvasGroup>();
                // Input is blocked during the 0.4 s bounce and is turned back on only when the
                // scale reaches one.
                cGroup.blocksRaycasts = false;
                // Resetting to zero scale makes every open grow from nothing, even if an earlier
                // close was interrupted.
                Bg.transform.localScale = Vector3.zero;
                Bg.transform.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBounce).OnComplete(() => {
                    cGroup.blocksRaycasts = true;
                });

            }
            public void EndSetUp_Temp() {
                var rectTransforms = this.gameObject.GetComponentsInChildren<RectTransform>();
                var BgIndex = rectTransforms.FindIndex((RectTransform rect) => "PopupBackground" == rect.gameObject.name);
                var Bg = rectTransforms[BgIndex];
                // This close restarts from full scale and leaves raycast blocking on
                // PopupBackground's CanvasGroup as it is; the whole popup is deactivated once the
                // scale reaches zero.
                Bg.transform.localScale = Vector3.one;
                Bg.transform.DOScale(Vector3.zero, 0.4f).SetEase(Ease.OutCirc).OnComplete(() => {
                    this.gameObject.SetActive(false);
                });
            }
            #endregion
    }
}
