/*
 * Animates the lobby's main popup open and closed by tweening the height of Background with
 * DOTween, and routes the popup's buttons to the stage-select page, the my-info page, the rank
 * window or the logo scene. StartSetUp grows Background from BgStartSize to BgOrizineSize and
 * EndSetUp shrinks it back, and each blocks raycasts on Background's CanvasGroup until its tween
 * completes. While a tween runs, Update compares the current height with CutHeight_Icon, so the
 * Stage object appears or disappears partway through the tween rather than at either end.
 * IsOpenning and IsClosing choose which check has an effect, and the completion callbacks clear
 * them.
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
    /// FtPopup_Lobby_Main.cs
    /// </summary>
    public class FtPopup_Lobby_Main : JWindow_base {
                    [Serializable]
            public class NIcon {
                            public GameObject Stage;
                            public GameObject MyInfo;
                            public GameObject Rank;

                  /// <summary>
                  /// Only Stage is switched by these two methods; MyInfo and Rank keep whatever
                  /// active state they already have.
                  /// </summary>
                  public void All_Active() {
                          this.Stage.SetActive(true);
                  }
                  public void All_InActive() {
                          this.Stage.SetActive(false);
                  }
            }
            public Ease OpenCurveType = Ease.InOutCirc;
            public Ease CloseCurveType = Ease.InOutCirc;
            public FtWindow_Lobby Lobby;
            public NIcon Icon = new();
            public bool IsOpenning = true;
            public float ProductionTime = 0.3f;
            public Vector2 BgOrizineSize = new Vector2(720, 506);
            public RectTransform Background; // 팝업 사이즈 조절
            public Vector2 BgStartSize = new Vector2(720, 100); // 적용 ->   StartSetUp 참조

            /// <summary>
            /// This is the height Background must pass before Stage is shown on open or hidden on
            /// close; with the defaults, 415 lies between the start height 100 and the full height
            /// 506.
            /// </summary>
            public float CutHeight_Icon = 415;
            protected CanvasGroup canvasGroup;  // 적용 ->   StartSetUp 참조

            // 종료 진행중 표시
            public bool IsClosing = false;

        /// <summary>
        /// Each update method returns at once unless its flag is set, and the setup methods never
        /// leave both flags true, so at most one of them acts per frame.
        /// </summary>
        private void Update() {
            update_Openning();
            update_Closing();
        }

        // 팝업 오픈 시작
        public void StartSetUp() {
            // The component is fetched again on every open and close, so either method can run
            // first; Background must carry a CanvasGroup, or the next line throws.
            canvasGroup = this.Background.GetComponent<CanvasGroup>();
            canvasGroup.blocksRaycasts = false;
            // Snapping to the collapsed size first makes every open start from height 100,
            // whatever size an earlier tween left behind.
            Background.sizeDelta = BgStartSize;
            this.Icon.All_InActive();
            IsOpenning = true;
            IsClosing = false;
            // The completion callback forces the final size, icon state and raycast blocking, so
            // the end state does not depend on Update having seen the threshold being crossed.
            Background.DOSizeDelta(BgOrizineSize, ProductionTime, false).SetEase(OpenCurveType).OnComplete(() => {
                this.Icon.All_Active();
                Background.sizeDelta = BgOrizineSize;
                this.canvasGroup.blocksRaycasts = true;
                IsOpenning = false;
            });
        }

        // 팝업 종료
        public void EndSetUp() {
            // Stops an open still running and resets to full size, so the close always shrinks
            // from the open state.
            Background.DOKill();
            canvasGroup = this.Background.GetComponent<CanvasGroup>();
            canvasGroup.blocksRaycasts = false;
            Background.sizeDelta = BgOrizineSize;
            this.Icon.All_Active();
            IsOpenning = false;
            IsClosing = true;
            Background.DOSizeDelta(BgStartSize, ProductionTime, false).SetEase(CloseCurveType).OnComplete(() => {
                this.Icon.All_InActive();
                Background.sizeDelta = BgStartSize;
                this.canvasGroup.blocksRaycasts = false;
                IsClosing = false;
                // Deactivating the popup also stops its Update, so it must be reactivated before
                // StartSetUp runs again.
                this.gameObject.SetActive(false);

            });
        }

                    private void update_Openning() {
                if (IsOpenning == false) return;
                // For example, as the height eases from 100 to 506, the first frame with a height
                // above 415 shows Stage, and the activeSelf test stops All_Active from being
                // called on later frames.
                if (CutHeight_Icon < Background.sizeDelta.y && this.Icon.Stage.gameObject.activeSelf == false) {
                        this.Icon.All_Active();
                }
            }

                private void update_Closing() {
                if (IsClosing == false) return;
                // This mirrors the opening check: during the shrink from 506 to 100, Stage is
                // hidden on the first frame whose height is below 415.
                if (CutHeight_Icon > Background.sizeDelta.y && this.Icon.Stage.gameObject.activeSelf == true) {
                        this.Icon.All_InActive();
                }
            }
            /// <summary>
            /// 스테이지 창 열기
            /// </summary>
            public void OnClick_PageOpenMainStageSelect() {
                JSoundManager.Instance.PlayEffectSync("Lobby_PageOpen", 1f);
                FtPopup_Lobby_StageSelect page = this.Lobby.StageSelectPage;
                // The page is activated before StartSetUp so that its own Update runs the
                // threshold checks while its height tween plays.
                page.gameObject.SetActive(true);
                page.StartSetUp();
            }

            /// <summary>
            /// 내정보 창 열기
            /// </summary>
            public void OnClick_PageOpenMyInfo() {
                JSoundManager.Instance.PlayEffectSync("Lobby_PageOpen", 1f);
                this.Lobby.MyInfoPage.gameObject.SetActive(true);
                // The my-info page is opened with its scale-based animation instead of its height
                // tween.
                this.Lobby.MyInfoPage.StartSetUp_Temp();
            }

            /// <summary>
            /// 랭킹 창 열기
            /// </summary>
            public void OnClick_PageOpenRank() {
                JSoundManager.Instance.PlayEffectSync("Lobby_PageOpen", 1f);
                // Rank is opened through the window manager, not through a page reference held on
                // Lobby.
                FtWindowManager.Instance.OpenUI(eWindowType.Rank);
            }
            #region 메인 창 열기 관련

            /// <summary>
            /// 로고 창으로 돌아가기
            /// </summary>
            public void OnClick_BackLogo() {
                JSoundManager.Instance.PlayEffectSync("Lobby_PageClose", 1f);
                FtRoot.Instance.ChangeScene(eSceneType.Logo);
            }
            #endregion
    }
}
