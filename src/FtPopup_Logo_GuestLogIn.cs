/*
 * Guest login panel that unfolds by tweening Background's height and reveals the grade dropdown
 * and login button as the height crosses set thresholds. StartSetUp grows the panel, while
 * EndSetUp and Temp_EndSetUp shrink it. Each of them sets IsOpenning or IsClosing so that Update's
 * helpers toggle the controls frame by frame, and each tween's OnComplete fixes the final size,
 * visibility and flags. Choosing login stores a grade on NetworkManager and asks Logo to enter the
 * lobby.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace Zensator.DreamTower
{
    public class FtPopup_Logo_GuestLogIn : JWindow_base
    {
        public Vector2 BgOrizineSize = new Vector2(720f, 386f); //배경이 펼쳐진 상태의 값.
        public Vector2 BgStartSize = new Vector2(720f, 78f); //배경이 펼쳐지지 않은 원래의 상태의 좌표 값.
        /// <summary>
        /// These are thresholds on Background's height. With the default sizes, growing from 78 to
        /// 386 shows the dropdown once the height passes 230 and the login button once it passes
        /// 320.
        /// </summary>
        public float CutHeight_DropDown = 230; //보여져야하는 높이
        public float CutHeight_LogInButton = 320; //보여져야하는 높이
        public Ease OpenCurveType = Ease.OutBack;
        public Ease CloseCurveType = Ease.InBack;
        public float ProductionTime = 0.5f; //애니매이션 진행시간

        public FtWindow_Logo Logo;//로그인창
        public RectTransform Background;//백그라운드(로그인양식) 애니메이션을 위해

        //모션에 따른 부분적으로 나타나는 구조를 위한 필드들.
        public CanvasGroup canvasGroup; //배경을 제어하는 캔버스 그룹
        public Dropdown SelectGrade; //학년그룹 버튼
        public GameObject LogInButton; //로그인 버튼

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
            // Re-reads the CanvasGroup from Background, replacing the serialized field, and turns
            // raycasts off so nothing in the panel can be clicked mid-animation.
            canvasGroup = Background.GetComponent<CanvasGroup>();
            canvasGroup.blocksRaycasts = false;

            Background.sizeDelta = BgStartSize;

            SelectGrade.gameObject.SetActive(false);
            LogInButton.SetActive(false);

            IsOpenning = true;
            IsClosing = false;

            // On completion everything is forced to the open state even if no frame crossed a
            // threshold, and only then is input enabled and IsOpenning cleared.
            Background.DOSizeDelta(BgOrizineSize, ProductionTime).SetEase(OpenCurveType).OnComplete(() =>
            {
                SelectGrade.gameObject.SetActive(true);
                LogInButton.SetActive(true);

                Background.sizeDelta = BgOrizineSize;

                canvasGroup.blocksRaycasts = true;

                IsOpenning = false;
            });
        }

        public void EndSetUp()
        {
            canvasGroup = Background.GetComponent<CanvasGroup>();
            canvasGroup.blocksRaycasts = false;

            // Starts from the fully open state with the controls shown, so update_Closing can hide
            // each one as the height falls below its threshold.
            Background.sizeDelta = BgOrizineSize;

            SelectGrade.gameObject.SetActive(true);
            LogInButton.SetActive(true);

            IsOpenning = false;
            IsClosing = true;

            Background.DOSizeDelta(BgStartSize, ProductionTime).SetEase(CloseCurveType).OnComplete(() =>
            {
                SelectGrade.gameObject.SetActive(false);
                LogInButton.SetActive(false);

                Background.sizeDelta = BgStartSize;

                canvasGroup.blocksRaycasts = false;

                IsClosing = false;

                // After collapsing, this panel hands back to the login page: it reactivates and
                // reopens Logo.LogInPage, then deactivates itself.
                Logo.LogInPage.gameObject.SetActive(true);
                //로그인 창을 리스폰해주면서 씬이 바뀔때 까지 띄워준다.
                Logo.LogInPage.StartSetUp();
                this.gameObject.SetActive(false);
            });
        }

        private void update_Openning()
        {
            if (!IsOpenning)
                return;

            // The comparison is strict, so a height of exactly 230 does not yet show the dropdown.
            // The activeSelf test avoids calling SetActive again every frame.
            if (CutHeight_DropDown < Background.sizeDelta.y && !SelectGrade.gameObject.activeSelf)
                SelectGrade.gameObject.SetActive(true);

            if (CutHeight_LogInButton < Background.sizeDelta.y && !LogInButton.activeSelf)
                LogInButton.SetActive(true);
        }

        private void update_Closing()
        {
            if (!IsClosing)
                return;

            if (CutHeight_DropDown > Background.sizeDelta.y && SelectGrade.gameObject.activeSelf)
                SelectGrade.gameObject.SetActive(false);

            if (CutHeight_LogInButton > Background.sizeDelta.y && LogInButton.gameObject.activeSelf)
                LogInButton.gameObject.SetActive(false);
        }

        //--------------------------------------------UI 할당 함수------------------------------------
        public void OnClick_GuestLogInPage_LogIn()
        {
            JSoundManager.Instance.PlayEffectSync("TowerButton_ClickResult");

            // Dropdown indices start at 0, so the first option stores grade 3, the second stores
            // 4, and so on.
            NetworkManager.grade = SelectGrade.value + 3;

            Logo.EnterLobby();
        }

        public void OnClick_GuestLogInPage_Close()
        {
            Temp_EndSetUp();
        }

        /// <summary>
        /// Performs the same collapse as EndSetUp, except that on completion it only deactivates
        /// this panel and does not reopen the login page.
        /// </summary>
        public void Temp_EndSetUp()
        {
            canvasGroup = Background.GetComponent<CanvasGroup>();
            canvasGroup.blocksRaycasts = false;

            Background.sizeDelta = BgOrizineSize;

            SelectGrade.gameObject.SetActive(true);
            LogInButton.SetActive(true);

            IsOpenning = false;
            IsClosing = true;

            Background.DOSizeDelta(BgStartSize, ProductionTime).SetEase(CloseCurveType).OnComplete(() =>
            {
                SelectGrade.gameObject.SetActive(false);
                LogInButton.SetActive(false);

                Background.sizeDelta = BgStartSize;

                canvasGroup.blocksRaycasts = false;

                IsClosing = false;

                this.gameObject.SetActive(false);
            });
        }
    }
}
