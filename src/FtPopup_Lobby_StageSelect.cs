/*
 * Animates the lobby's stage-selection popup and opens the sub-stage page for the stage the player
 * picks. StartSetUp and EndSetUp tween Background's height between 80 and 810 over ProductionTime
 * and block raycasts on its CanvasGroup until the tween completes. Meanwhile, Update shows or
 * hides all six stage buttons together when the height crosses CutHeight_Icon. Picking a stage
 * stores its index on the lobby's shared InnerData and a one-based stage number in
 * NetworkManager.stageNum, then activates and opens the sub-stage page.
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
    /// FtPopup_Lobby_StageSelect.cs
    /// </summary>
    public class FtPopup_Lobby_StageSelect : JWindow_base {
                    [Serializable]
            public class NIcon {
                            public GameObject Stage1;
                            public GameObject Stage2;
                            public GameObject Stage3;
                            public GameObject Stage4;
                            public GameObject Stage5;
                            public GameObject Stage6;

                  /// <summary>
                  /// Both methods switch all six stage buttons together; no button is switched on
                  /// its own.
                  /// </summary>
                  public void All_Active() {
                          this.Stage1.SetActive(true);
                          this.Stage2.SetActive(true);
                          this.Stage3.SetActive(true);
                          this.Stage4.SetActive(true);
                          this.Stage5.SetActive(true);
                          this.Stage6.SetActive(true);
                  }
                  public void All_InActive() {
                          this.Stage1.SetActive(false);
                          this.Stage2.SetActive(false);
                          this.Stage3.SetActive(false);
                          this.Stage4.SetActive(false);
                          this.Stage5.SetActive(false);
                          this.Stage6.SetActive(false);
                  }
            }
            public Ease OpenCurveType = Ease.InOutCirc;
            public Ease CloseCurveType = Ease.InOutCirc;
            public FtWindow_Lobby Lobby;
            public NIcon Icon = new();
            public bool IsOpenning = true;
            public float ProductionTime = 0.3f;
            public Vector2 BgOrizineSize = new Vector2(1000, 810);
            public RectTransform Background; // 팝업 사이즈 조절
            public Vector2 BgStartSize = new Vector2(1000, 80); // 적용 ->   StartSetUp 참조
            /// <summary>
            /// 455 lies between the collapsed height 80 and the full height 810, so the buttons
            /// switch partway through both the open and the close.
            /// </summary>
            public float CutHeight_Icon = 455;
            protected CanvasGroup canvasGroup;  // 적용 ->   StartSetUp 참조

            // 종료 진행중 표시
            public bool IsClosing = false;

        /// <summary>
        /// Only one of the two checks has an effect per frame, because the setup methods never
        /// leave IsOpenning and IsClosing both true.
        /// </summary>
        private void Update() {
            update_Openning();
            update_Closing();
        }

        // 팝업 오픈 시작
        public void StartSetUp() {
            // The component is fetched on every call, so open and close can run in either order;
            // Background must carry a CanvasGroup, or the next line throws.
            canvasGroup = this.Background.GetComponent<CanvasGroup>();
            canvasGroup.blocksRaycasts = false;
            // Snapping to height 80 with the buttons hidden makes each open start from the
            // collapsed state.
            Background.sizeDelta = BgStartSize;
            this.Icon.All_InActive();
            IsOpenning = true;
            IsClosing = false;
            // On completion the final size, button state and input are forced, so a frame that
            // skips past 455 still ends fully open.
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
            // A close that interrupts an open first jumps to full size with the buttons visible,
            // then shrinks.
            Background.sizeDelta = BgOrizineSize;
            this.Icon.All_Active();
            IsOpenning = false;
            IsClosing = true;
            Background.DOSizeDelta(BgStartSize, ProductionTime, false).SetEase(CloseCurveType).OnComplete(() => {
                this.Icon.All_InActive();
                Background.sizeDelta = BgStartSize;
                this.canvasGroup.blocksRaycasts = false;
                IsClosing = false;
                // Deactivating the page also stops its Update; it must be reactivated before
                // StartSetUp, as the lobby main popup does.
                this.gameObject.SetActive(false);

            });
        }

                    private void update_Openning() {
                if (IsOpenning == false) return;
                // Stage1's active state stands for all six buttons. For example, while the height
                // eases from 80 to 810, the first frame above 455 calls All_Active once, and after
                // that Stage1 being active skips the call.
                if (CutHeight_Icon < Background.sizeDelta.y && this.Icon.Stage1.gameObject.activeSelf == false) {
                        this.Icon.All_Active();
                }
            }

                private void update_Closing() {
                if (IsClosing == false) return;
                // This mirrors the open: during the shrink, the first frame below 455 hides all
                // six buttons at once.
                if (CutHeight_Icon > Background.sizeDelta.y && this.Icon.Stage1.gameObject.activeSelf == true) {
                        this.Icon.All_InActive();
                }
            }

            /// <summary>
            /// 서브 스테이지 창 열기
            /// </summary>
            public void OnClick_PageOpenSubStageSelect(int index) {
                // The lobby's InnerData is created the first time a stage is picked; later picks
                // reuse it and only overwrite StageIndex.
                if (this.Lobby.InnerData == null) this.Lobby.InnerData = new FtWindow_Lobby.NInnerData();
                this.Lobby.InnerData.StageIndex = index;
                var page = this.Lobby.SubStageSelectPage;
                // The sub-stage page is activated before StartSetUp so that its own per-frame
                // logic runs during its opening tween.
                page.gameObject.SetActive(true);
                page.StartSetUp();
                // The network stage number is one-based while the index is zero-based: index 0
                // gives stageNum 1, and index 2 gives 3.
                NetworkManager.stageNum = index + 1;
                JSoundManager.Instance.PlayEffectSync("Lobby_PageOpen", 1f);
            }

            /// <summary>
            /// 스테이지 창 닫기
            /// </summary>
            public void OnClick_PageCloseMainStageSelect() {
                // EndSetUp deactivates this page only once its shrink completes, while the close
                // sound plays right away.
                this.EndSetUp();
                JSoundManager.Instance.PlayEffectSync("Lobby_PageClose", 1f);
            }
    }
}
