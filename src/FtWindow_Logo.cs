/*
 * Controls the logo-scene window: it finds its login-related popups, keeps them hidden whenever
 * the window is shown, opens them from button handlers and fades into the lobby scene. Awake links
 * each popup found among the children back to this window, and OnEnable then hides every popup and
 * restarts the opening blur phase. Update advances two timer-driven blur phases held in Setting.
 * The first lasts FirstBlurTime from enable; the popup phase lasts PopupBlurTime in either the on
 * or off direction, which StartOnPopUpBlur and StartOffPopUpBlur choose. Starting a popup phase
 * ends the first phase.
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
    ///<summary>
    ///FtWindow_Logo.cs
    ///</summary>
    public class FtWindow_Logo : JWindow_base, Interface_FtWindow {

                    /// <summary>
                    /// This is the blur timing state shared by the update and start methods: timers
                    /// add up Time.deltaTime in seconds, and a phase ends once its timer divided by
                    /// its duration reaches 1.
                    /// </summary>
                    [Serializable]
            public class NSetting {
                    public bool IsFirstBlur = true;
                    public float FirstBlurValue = 255;   // 초기, 블러 수치
                    public float FirstBlurTimer;         // 초기, 블러 시간 계산
                    public float FirstBlurTime = 3f;     // 초기, 블러 지속 시간
                    public bool IsPopupBlur;             // 팝업, 블러 true : 이벤트 발생
                    public bool OnPopupBlur;             // 팝업, 블러value 0 -> 7
                    public bool OffPopupBlur;            // 팝업, 블러value 7 -> 0
                    public float PopupBlurValue = 8f;    // 팝업, 블러수치
                    public float PopupBlurTimer;         // 팝업, 블러 시간 계산
                    public float PopupBlurTime = 0.3f;   // 팝업, 블러 지속 시간
                    public string BlurShaderValueName = "_Radius";
            }
            public NSetting Setting = new NSetting();
            /// 화면의 페이지
            public FtPopup_Logo_LogIn LogInPage;
            public FtPopup_Logo_GuestLogIn GuestLogInPage;
            public FtPopup_Logo_JoinMemberShip JoinPage;
            public FtPopup_Logo_FindData FindDataPage;
            public FtPopup_Logo_FindID FindIdPage;
            public FtPopup_Logo_FindPassword FindPwPage;
            public FtPopup_Logo_Notice NoticePage;

        /// <summary>
        /// Awake runs before OnEnable for the same component, so the page fields are filled before
        /// WindowInit deactivates them.
        /// </summary>
        public override void Awake() {
            base.Awake();

            FindPopup();
        }

        /// <summary>
        /// Every time the window is enabled, the opening blur restarts and any popup blur is
        /// cancelled.
        /// </summary>
        public override void OnEnable() {
            base.OnEnable();

            WindowInit();
            Setting.IsFirstBlur = true;
            Setting.FirstBlurTimer = 0;
            Setting.IsPopupBlur = false;
        }

        /// <summary>
        /// WindowClear currently does nothing, so disabling the window leaves the pages and the
        /// blur flags as they were.
        /// </summary>
        public override void OnDisable() {
            WindowClear();
        }

        public void Update() {
            UpdateFirstBlur();
            UpdatePopupBlur();
        }

        /// <summary>
        /// 윈도우 오픈시 초기화
        /// </summary>
        public void WindowInit() {
            // Every page field must be set here, because this method deactivates each page without
            // a null check, while FindPopup leaves a field null when no child carries that
            // component.
            this.LogInPage.gameObject.SetActive(false);
            this.GuestLogInPage.gameObject.SetActive(false);
            this.JoinPage.gameObject.SetActive(false);
            this.GuestLogInPage.gameObject.SetActive(false);
            this.FindDataPage.gameObject.SetActive(false);
            this.FindIdPage.gameObject.SetActive(false);
            this.FindPwPage.gameObject.SetActive(false);
            this.NoticePage.gameObject.SetActive(false);
        }

        /// <summary>
        /// 윈도우 종료시 초기화
        /// </summary>
        public void WindowClear() {

        }

        #region 팝업 찾기
        private void FindPopup() {
            // Passing true includes inactive children, so pages hidden in the scene are still
            // found, and the result replaces any reference assigned in the Inspector.
            this.LogInPage = this.GetComponentInChildren<FtPopup_Logo_LogIn>(true);
            // Each page that is found gets a back-reference to this window through its Logo field;
            // a missing page is skipped.
            if (null != this.LogInPage) this.LogInPage.Logo = this;
            this.GuestLogInPage = this.GetComponentInChildren<FtPopup_Logo_GuestLogIn>(true);
            if (null != this.GuestLogInPage) this.GuestLogInPage.Logo = this;
            this.JoinPage = this.GetComponentInChildren<FtPopup_Logo_JoinMemberShip>(true);
            if (null != this.JoinPage) this.JoinPage.Logo = this;
            this.FindDataPage = this.GetComponentInChildren<FtPopup_Logo_FindData>(true);
            if (null != this.FindDataPage) this.FindDataPage.Logo = this;
            this.FindIdPage = this.GetComponentInChildren<FtPopup_Logo_FindID>(true);
            if (null != this.FindIdPage) this.FindIdPage.Logo = this;
            this.FindPwPage = this.GetComponentInChildren<FtPopup_Logo_FindPassword>(true);
            if (null != this.FindPwPage) this.FindPwPage.Logo = this;
            this.NoticePage = this.GetComponentInChildren<FtPopup_Logo_Notice>(true);
            if (null != this.NoticePage) this.NoticePage.Logo = this;
        }
        #endregion

        /// <summary>
        /// 로비씬으로 가기
        /// </summary>
        public void EnterLobby() {
            var fadePannel = FtWindowManager.Instance.FadeInOutPannel;
            // Setting raycastTarget on the fade panel lets it catch input during the 1.5 s fade,
            // so no button can be pressed while leaving the scene.
            fadePannel.raycastTarget = true;
            fadePannel.DOFade(1f, 1.5f).SetEase(Ease.OutCubic).OnComplete(() => {
                // The scene change is requested only after the panel has become fully opaque.
                FtRoot.Instance.ChangeScene(eSceneType.Lobby);
                FtLogger.ColorWrite(eLoggerColor.GREEN_Notice, "로비 씬 진입");
            });
        }

        #region 블러
        /// <summary>
        /// 블러
        /// </summary>
        private void UpdateFirstBlur() {
            if (Setting.IsFirstBlur == false) return;
            // For example, with FirstBlurTime 3 at 60 frames per second, ratio reaches 1 after
            // about 180 frames and the phase ends.
            Setting.FirstBlurTimer += Time.deltaTime;
            var ratio = Setting.FirstBlurTimer / Setting.FirstBlurTime;
            // A FirstBlurTime of 0 makes ratio infinite or NaN, and neither is below 1, so the
            // phase ends on its first update.
            if (ratio < 1) {
                float preValue = Setting.FirstBlurValue;
                var curveratio = JUtil.GetEaseCurveValue(eEaseCurveType.EaseInOutCubic, ratio, 1, 0);
            }
            else {
                Setting.IsFirstBlur = false;
            }
        }

        /// <summary>
        /// Shares PopupBlurTimer between the on and off directions; each Start method resets it.
        /// </summary>
        private void UpdatePopupBlur() {
            if (Setting.IsPopupBlur == false) return;
            Setting.PopupBlurTimer += Time.deltaTime;
            // With PopupBlurTime 0.3, the phase ends on the first update at least 0.3 s after a
            // start method ran.
            var ratio = Setting.PopupBlurTimer / Setting.PopupBlurTime;
            // OnPopupBlur is checked first, but the start methods always set exactly one direction
            // flag, so only one branch applies during a phase.
            if (Setting.OnPopupBlur) {
                if (ratio < 1) {
                    var preValue = Setting.PopupBlurValue;
                    var curveratio = JUtil.GetEaseCurveValue(eEaseCurveType.EaseInOutCubic, ratio, 1, 0);
                }
                else {
                    // Clearing both IsPopupBlur and the direction flag leaves the settings idle
                    // until the next start method runs.
                    Setting.IsPopupBlur = false;
                    var value = Setting.PopupBlurValue;
                    Setting.OnPopupBlur = false;
                }
            }
            else if (Setting.OffPopupBlur) {
                if (ratio < 1) {
                    var preValue = Setting.PopupBlurValue;
                    var curveratio = JUtil.GetEaseCurveValue(eEaseCurveType.EaseInOutCubic, ratio, 1, 0);
                }
                else {
                    Setting.IsPopupBlur = false;
                    Setting.OffPopupBlur = false;
                }
            }
        }

        /// <summary>
        /// This cancels the first-enable blur so the two phases never run together, and resetting
        /// the timer lets a direction switch mid-phase run a full PopupBlurTime.
        /// </summary>
        public void StartOnPopUpBlur() {
            Setting.IsPopupBlur = true;
            Setting.PopupBlurTimer = 0;
            Setting.IsFirstBlur = false;

            Setting.OnPopupBlur = true;
            Setting.OffPopupBlur = false;
        }
        /// <summary>
        /// This is the same as the on start but with the off direction; calling it mid-phase
        /// restarts the timer from zero.
        /// </summary>
        public void StartOffPopUpBlur() {
            Setting.IsPopupBlur = true;
            Setting.PopupBlurTimer = 0;
            Setting.IsFirstBlur = false;

            Setting.OnPopupBlur = false;
            Setting.OffPopupBlur = true;
        }
        #endregion

        #region 팝업창 이벤트
        /// <summary>
        /// 로그인 팝업창 열기
        /// </summary>
        public void OnClick_MainPage_LogInPageOpen() {
            // The login popup is activated before StartSetUp, and the on-direction blur starts
            // alongside its opening.
            this.LogInPage.gameObject.SetActive(true);
            this.LogInPage.StartSetUp();
            this.StartOnPopUpBlur();
        }

        /// <summary>
        /// 게임 종료
        /// </summary>
        public void OnClick_MainPage_ExitGame() {
            // NetworkManager is told to quit before the application is asked to close;
            // Application.Quit has no effect inside the Unity editor.
            NetworkManager.QuitGame(true);
            Application.Quit();
        }

        // temp
        public void TempGuestLogIn() {
            // Login is called only while NetworkManager.isLogin reads false, and the guest popup
            // opens either way.
            if (!NetworkManager.isLogin) NetworkManager.Login();
            this.GuestLogInPage.gameObject.SetActive(true);
            this.GuestLogInPage.StartSetUp();
        }
        public void TempGuestLogInClose() {
            // The guest popup closes through its Temp_EndSetUp method; no popup blur phase is
            // started here.
            this.GuestLogInPage.Temp_EndSetUp();
        }
        #endregion
    }
}
