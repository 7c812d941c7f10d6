/*
 * Main login panel that unfolds by tweening Background's height and reveals the ID row, password
 * row, buttons and text buttons as the height passes each threshold. StartSetUp opens it. Every
 * button handler closes it through EndSetUp with an eNextProductionType, which endProduction uses
 * after the collapse to enter the lobby, open the guest login or join panel, or call
 * Logo.StartOffPopUpBlur. Update's helpers, gated by IsOpenning and IsClosing, do the per-frame
 * reveal and hide.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace Zensator.DreamTower
{
    public class FtPopup_Logo_LogIn : JWindow_base
    {
        public Vector2 BgOrizineSize = new Vector2(720f, 506f); //배경이 펼쳐진 상태의 값.
        public Vector2 BgStartSize = new Vector2(720f, 71.5f); //배경이 펼쳐지지 않은 원래의 상태의 좌표 값.
        public float CutHeight_ID = 205; //ID가 보여져야하는 높이
        public float CutHeight_PW = 298; //PW가 보여져야하는 높이
        public float CutHeight_Buttons = 388; //버턴들이 보여져야하는 높이
        public float CutHeight_TextButtons = 466; //글자 버턴들이 보여져야하는 높이
        public Ease OpenCurveType = Ease.OutBack; //나타날 때의 곡선운동
        public Ease CloseCurveType = Ease.InBack; //사라질 때의 곡선운동
        /// <summary>
        /// Has no default, so unless it is set in the inspector it is 0 and the tweens finish
        /// almost at once.
        /// </summary>
        public float ProductionTime; //애니매이션 진행시간
        public Ease TestCurveType;

        public FtWindow_Logo Logo;//로그인창
        public InputField ID;//ID입력 input필드
        public InputField Password;//Password입력 input필드
        /// <summary>
        /// Unlike the other logo popups, this is read from this object itself rather than from
        /// Background.
        /// </summary>
        protected CanvasGroup canvasGroup;//배경 캔버스 그룹 - 버튼 블럭 레이캐스팅을 위해
        public RectTransform Background;

        //모션에 따른 부분적으로 나타나는 구조를 위한 필드들.
        public GameObject P_ID;
        public GameObject P_PW;
        public GameObject P_Buttons;
        public GameObject P_TextButtons;

        //진행중의 이벤트들
        public bool IsOpenning;
        public bool IsClosing;

        private void Update()
        {
            update_Openning();
            update_Closing();
        }

        public void StartSetUp()
        {
            canvasGroup = GetComponent<CanvasGroup>();
            canvasGroup.blocksRaycasts = false;

            Background.sizeDelta = BgStartSize;

            P_ID.SetActive(false);
            P_PW.SetActive(false);
            P_Buttons.SetActive(false);
            P_TextButtons.SetActive(false);

            IsOpenning = true;
            IsClosing = false;

            // OnComplete forces all four groups visible, enables input, pins the open size and
            // clears IsOpenning, covering any frame that jumped past a threshold.
            Background.DOSizeDelta(BgOrizineSize, ProductionTime).SetEase(OpenCurveType).OnComplete(() =>
            {
                P_ID.SetActive(true);
                P_PW.SetActive(true);
                P_Buttons.SetActive(true);
                P_TextButtons.SetActive(true);

                canvasGroup.blocksRaycasts = true;
                
                Background.sizeDelta = BgOrizineSize;

                IsOpenning = false;
            });
        }

        /// <summary>
        /// The chosen follow-up runs only from the collapse tween's OnComplete, so it happens after
        /// the closing animation.
        /// </summary>
        public void EndSetUp(eNextProductionType nextProduction)
        {
            canvasGroup = GetComponent<CanvasGroup>();
            canvasGroup.blocksRaycasts = false;

            Background.sizeDelta = BgOrizineSize;

            P_ID.SetActive(true);
            P_PW.SetActive(true);
            P_Buttons.SetActive(true);
            P_TextButtons.SetActive(true);

            IsOpenning = false;
            IsClosing = true;

            // The collapse starts after a 0.2-second delay. During the delay the panel stays fully
            // open, with input blocked and IsClosing already set.
            Background.DOSizeDelta(BgStartSize, ProductionTime).SetEase(CloseCurveType).OnComplete(() =>
            {
                P_ID.SetActive(false);
                P_PW.SetActive(false);
                P_Buttons.SetActive(false);
                P_TextButtons.SetActive(false);

                canvasGroup.blocksRaycasts = false;

                Background.sizeDelta = BgStartSize; //EndSetUp(eNextProductionType nextProduction)의 파라메터에 따라 이벤트가 달라진다.

                IsClosing = false;

                endProduction(nextProduction);

            }).SetDelay(0.2f).SetDelay(0.2f);


        }

        /// <summary>
        /// LogIn calls Logo.EnterLobby without deactivating this panel. GustLogIn and
        /// JoinMemberShip activate and open the matching panel, whose EndSetUp reopens this one,
        /// and Close calls Logo.StartOffPopUpBlur; these three deactivate this panel. FindData has
        /// no case, so it does nothing.
        /// </summary>
        public void endProduction(eNextProductionType nextProduction)
        {
            switch (nextProduction)
            {
                //로그인
                case eNextProductionType.LogIn:
                    Logo.EnterLobby();
                    break;
                //게스트 로그인창
                case eNextProductionType.GustLogIn:
                    Logo.GuestLogInPage.gameObject.SetActive(true);
                    Logo.GuestLogInPage.StartSetUp();
                    this.gameObject.SetActive(false);
                    break;

                case eNextProductionType.JoinMemberShip:
                    Logo.JoinPage.gameObject.SetActive(true);
                    Logo.JoinPage.StartSetUp();
                    this.gameObject.SetActive(false);
                    break;

                case eNextProductionType.Close:
                    Logo.StartOffPopUpBlur();
                    this.gameObject.SetActive(false);
                    break;
            }
        }

        /// <summary>
        /// There is no activeSelf test here, so SetActive(true) repeats every frame while the
        /// height stays above a threshold. The checks run bottom row first, but the order does not
        /// change the result.
        /// </summary>
        private void update_Openning()
        {
            if (!IsOpenning)
                return;

            if (CutHeight_TextButtons < Background.sizeDelta.y)
                P_TextButtons.SetActive(true);

            if (CutHeight_Buttons < Background.sizeDelta.y)
                P_Buttons.SetActive(true);

            if (CutHeight_PW < Background.sizeDelta.y)
                P_PW.SetActive(true);

            if (CutHeight_ID < Background.sizeDelta.y)
                P_ID.SetActive(true);
        }

        /// <summary>
        /// Hides a group once the height falls strictly below its threshold. With the defaults, at
        /// a height of 300 the text buttons (466) and buttons (388) are hidden, while the password
        /// (298) and ID (205) rows stay.
        /// </summary>
        private void update_Closing()
        {
            if (!IsClosing)
                return;

            if (CutHeight_TextButtons > Background.sizeDelta.y)
                P_TextButtons.SetActive(false);

            if (CutHeight_Buttons > Background.sizeDelta.y)
                P_Buttons.SetActive(false);

            if (CutHeight_PW > Background.sizeDelta.y)
                P_PW.SetActive(false);

            if (CutHeight_ID > Background.sizeDelta.y)
                P_ID.SetActive(false);
        }


        //--------------------------------------------UI 할당 함수------------------------------------

        public void OnClick_LogInEnterLobby()
        {
            //키값 쌍으로 넣어지는 ID와 Password들
            KeyValuePair<string, string> idPwPair = new KeyValuePair<string, string>(ID.text, Password.text);

            //ID가 "" 일 경우
            //Password가 "" 일 경우
            if (string.IsNullOrEmpty(idPwPair.Key) || string.IsNullOrEmpty(idPwPair.Value))
            {
                // An empty ID or password shows a notice and leaves the panel open. Only when both
                // are filled does the panel collapse and then enter the lobby.
                Logo.NoticePage.gameObject.SetActive(true);
                Logo.NoticePage.StartSetUp("아이디와 비밀번호를 확인하세요.");

                return;
            }

            EndSetUp(eNextProductionType.LogIn);
        }

        public void OnClick_LogInPage_OpenGuestLoginPage()
        {
            EndSetUp(eNextProductionType.GustLogIn);
        }

        public void OnClick_LogInPage_Close()
        {
            EndSetUp(eNextProductionType.Close);
        }

        public void OnClick_LogInPage_JoinMemberShip()
        {
            EndSetUp(eNextProductionType.JoinMemberShip);
        }


        public void OnClick_LogInPage_OpenFindDatapage()
        {


        }



        #region LogInFinal 다음 이벤트 분기...
        /// <summary>
        /// Values run LogIn 0, GustLogIn 1, JoinMemberShip 2, FindData 3 and Close 4, and
        /// endProduction switches on them.
        /// </summary>
        public enum eNextProductionType
        {
            LogIn = 0,
            GustLogIn,
            JoinMemberShip,
            FindData,
            Close

        }
        #endregion

    }

}
