/*
 * Membership sign-up panel that unfolds by tweening Background's height from 70 to 856. As the
 * height crosses each control's threshold, it reveals eight input fields and then a join button.
 * StartSetUp opens the panel and EndSetUp collapses it, each setting IsOpenning or IsClosing so
 * Update's helpers toggle the controls per frame while the tween runs; the OnComplete callbacks
 * then fix the final state. Pressing join checks the fields in order and either shows the first
 * problem on Logo.NoticePage or collapses the panel, which returns the user to the login page.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace Zensator.DreamTower
{
    public class FtPopup_Logo_JoinMemberShip : JWindow_base
    {
        public Vector2 BgOrizineSize = new Vector2(720f, 856f); //배경이 펼쳐진 상태의 값.
        public Vector2 BgStartSize = new Vector2(720f, 70f); //배경이 펼쳐지지 않은 원래의 상태의 좌표 값.
        /// <summary>
        /// The thresholds rise from 185 to 830 in top-to-bottom order, all between BgStartSize.y of
        /// 70 and BgOrizineSize.y of 856. As a result, the controls appear downward while opening
        /// and disappear upward while closing.
        /// </summary>
        public float CutHeight_ID = 185; //ID가 보여져야하는 높이
        public float CutHeight_PW = 260; //PW가 보여져야하는 높이
        public float CutHeight_PW2 = 340; //PW2가 보여져야하는 높이
        public float CutHeight_Name = 415; //Name이 보여져야하는 높이
        public float CutHeight_Grade = 500; //Grade가 보여져야하는 높이
        public float CutHeight_Class = 585; //Class가 보여져야하는 높이
        public float CutHeight_Number = 660; //Number가 보여져야하는 높이
        public float CutHeight_School = 735; //학교가 보여져야하는 높이
        public float CutHeight_JoinButton = 830;//가입 버튼이 보여져야하는 높이
        public Ease OpenCurveType = Ease.OutBack; //나타날 때의 곡선운동
        public Ease CloseCurveType = Ease.InBack; //사라질 때의 곡선운동 type
        public float ProductionTime = 0.5f; //애니매이션 진행시간

        public FtWindow_Logo Logo;//로그인창
        public RectTransform Background;//백그라운드(로그인양식) 애니메이션을 위해

        //모션에 따른 부분적으로 나타나는 구조를 위한 필드들.
        public CanvasGroup canvasGroup; //배경을 제어하는 캔버스 그룹
        public InputField IFD_ID; //ID가 보여져야 하는 인풋필드들
        public InputField IFD_Password1; //Password1이 보여져야 하는 인풋필드들
        public InputField IFD_Password2; //Password2가 보여져야 하는 인풋필드들
        public InputField IFD_Name; //Name이 보여져야 하는 인풋필드들
        public InputField IFD_Grade; //Grade가 보여져야 하는 인풋필드들
        public InputField IFD_Class; //Class가 보여져야 하는 인풋필드들
        public InputField IFD_Number; //Number가 보여져야 하는 인풋필드들
        public InputField IFD_School; //School이 보여져야 하는 인풋필드들
        public GameObject JoinButton; //가입 버튼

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
            // The CanvasGroup is re-read from Background on each open and close, replacing the
            // inspector value, and raycasts stay off until opening completes.
            canvasGroup = Background.GetComponent<CanvasGroup>();
            canvasGroup.blocksRaycasts = false;

            Background.sizeDelta = BgStartSize;

            // Hiding all nine controls first lets update_Openning reveal them in order as the
            // panel grows.
            IFD_ID.gameObject.SetActive(false);
            IFD_Password1.gameObject.SetActive(false);
            IFD_Password2.gameObject.SetActive(false);
            IFD_Name.gameObject.SetActive(false);
            IFD_Grade.gameObject.SetActive(false);
            IFD_Class.gameObject.SetActive(false);
            IFD_Number.gameObject.SetActive(false);
            IFD_School.gameObject.SetActive(false);
            JoinButton.gameObject.SetActive(false);

            IsOpenning = true;
            IsClosing = false;

            // With the default 0.5 s and the OutBack ease, the height runs from 70 past 856 and
            // settles there. OnComplete then shows every control, pins the size, and only at that
            // point enables input and clears IsOpenning.
            Background.DOSizeDelta(BgOrizineSize, ProductionTime).SetEase(OpenCurveType).OnComplete(() =>
            {
                IFD_ID.gameObject.SetActive(true);
                IFD_Password1.gameObject.SetActive(true);
                IFD_Password2.gameObject.SetActive(true);
                IFD_Name.gameObject.SetActive(true);
                IFD_Grade.gameObject.SetActive(true);
                IFD_Class.gameObject.SetActive(true);
                IFD_Number.gameObject.SetActive(true);
                IFD_School.gameObject.SetActive(true);
                JoinButton.gameObject.SetActive(true);

                Background.sizeDelta = BgOrizineSize;

                canvasGroup.blocksRaycasts = true;

                IsOpenning = false;
            });
        }

        /// <summary>
        /// Collapses the panel and, on completion, reopens Logo.LogInPage and deactivates itself.
        /// Both the close button and a successful join end here.
        /// </summary>
        public void EndSetUp()
        {
            canvasGroup = Background.GetComponent<CanvasGroup>();
            canvasGroup.blocksRaycasts = false;

            // Starts from the open size with every control shown, so update_Closing has something
            // to hide as the height drops.
            Background.sizeDelta = BgOrizineSize;

            IFD_ID.gameObject.SetActive(true);
            IFD_Password1.gameObject.SetActive(true);
            IFD_Password2.gameObject.SetActive(true);
            IFD_Name.gameObject.SetActive(true);
            IFD_Grade.gameObject.SetActive(true);
            IFD_Class.gameObject.SetActive(true);
            IFD_Number.gameObject.SetActive(true);
            IFD_School.gameObject.SetActive(true);
            JoinButton.gameObject.SetActive(true);

            IsOpenning = false;
            IsClosing = true;

            // On completion every control is hidden and the size pinned even if a frame skipped
            // past a threshold, and the flag is cleared before the login page is shown.
            Background.DOSizeDelta(BgStartSize, ProductionTime).SetEase(CloseCurveType).OnComplete(() =>
            {
                IFD_ID.gameObject.SetActive(false);
                IFD_Password1.gameObject.SetActive(false);
                IFD_Password2.gameObject.SetActive(false);
                IFD_Name.gameObject.SetActive(false);
                IFD_Grade.gameObject.SetActive(false);
                IFD_Class.gameObject.SetActive(false);
                IFD_Number.gameObject.SetActive(false);
                IFD_School.gameObject.SetActive(false);
                JoinButton.gameObject.SetActive(false);

                Background.sizeDelta = BgStartSize;

                canvasGroup.blocksRaycasts = false;

                IsClosing = false;

                Logo.LogInPage.gameObject.SetActive(true);
                //로그인 창을 리스폰해주면서 씬이 바뀔때 까지 띄워준다.
                Logo.LogInPage.StartSetUp();
                this.gameObject.SetActive(false);
            });
        }

        /// <summary>
        /// Example with the defaults: at a frame where the height is 420, ID, both password fields
        /// and Name (thresholds 185, 260, 340 and 415) are shown, while Grade at 500 and the
        /// controls below it stay hidden. The activeSelf test switches each control only once.
        /// </summary>
        private void update_Openning()
        {
            if (!IsOpenning)
                return;

            //아이디의 열림
            if (CutHeight_ID < Background.sizeDelta.y && !IFD_ID.gameObject.activeSelf)
                IFD_ID.gameObject.SetActive(true);

            //PW의 열림
            if (CutHeight_PW < Background.sizeDelta.y && !IFD_Password1.gameObject.activeSelf)
                IFD_Password1.gameObject.SetActive(true);

            //PW2의 열림
            if (CutHeight_PW2 < Background.sizeDelta.y && !IFD_Password2.gameObject.activeSelf)
                IFD_Password2.gameObject.SetActive(true);

            //이름의 열림
            if (CutHeight_Name < Background.sizeDelta.y && !IFD_Name.gameObject.activeSelf)
                IFD_Name.gameObject.SetActive(true);

            //학년의 열림
            if (CutHeight_Grade < Background.sizeDelta.y && !IFD_Grade.gameObject.activeSelf)
                IFD_Grade.gameObject.SetActive(true);

            //학반의 열림
            if (CutHeight_Class < Background.sizeDelta.y && !IFD_Class.gameObject.activeSelf)
                IFD_Class.gameObject.SetActive(true);

            //학번의 열림
            if (CutHeight_Number < Background.sizeDelta.y && !IFD_Number.gameObject.activeSelf)
                IFD_Number.gameObject.SetActive(true);

            //학교의 열림
            if (CutHeight_School < Background.sizeDelta.y && !IFD_School.gameObject.activeSelf)
                IFD_School.gameObject.SetActive(true);

            //가입버튼의 열림
            if (CutHeight_JoinButton < Background.sizeDelta.y && !JoinButton.gameObject.activeSelf)
                JoinButton.gameObject.SetActive(true);
        }

        /// <summary>
        /// Mirrors update_Openning: a control is hidden once the height drops strictly below its
        /// threshold. At a height of 400, Name (415) and everything below it are hidden, while ID
        /// and both password fields remain.
        /// </summary>
        private void update_Closing()
        {
            if (!IsClosing)
                return;

            //아이디의 닫힘
            if (CutHeight_ID > Background.sizeDelta.y && IFD_ID.gameObject.activeSelf)
                IFD_ID.gameObject.SetActive(false);

            //Password의 닫힘
            if (CutHeight_PW > Background.sizeDelta.y && IFD_Password1.gameObject.activeSelf)
                IFD_Password1.gameObject.SetActive(false);

            //Password2의 닫힘
            if (CutHeight_PW2 > Background.sizeDelta.y && IFD_Password2.gameObject.activeSelf)
                IFD_Password2.gameObject.SetActive(false);

            //이름의 닫힘
            if (CutHeight_Name > Background.sizeDelta.y && IFD_Name.gameObject.activeSelf)
                IFD_Name.gameObject.SetActive(false);

            //학년의 닫힘
            if (CutHeight_Grade > Background.sizeDelta.y && IFD_Grade.gameObject.activeSelf)
                IFD_Grade.gameObject.SetActive(false);

            //학반의 닫힘
            if (CutHeight_Class > Background.sizeDelta.y && IFD_Class.gameObject.activeSelf)
                IFD_Class.gameObject.SetActive(false);

            //학번의 닫힘
            if (CutHeight_Number > Background.sizeDelta.y && IFD_Number.gameObject.activeSelf)
                IFD_Number.gameObject.SetActive(false);

            //학교의 닫힘
            if (CutHeight_School > Background.sizeDelta.y && IFD_School.gameObject.activeSelf)
                IFD_School.gameObject.SetActive(false);

            //가입버튼의 닫힘
            if (CutHeight_JoinButton > Background.sizeDelta.y && JoinButton.gameObject.activeSelf)
                JoinButton.gameObject.SetActive(false);
        }

        //--------------------------------------------UI 할당 함수------------------------------------
        public void OnClick_JoinPage_Join()
        {
            //ID, Password를 추출
            string ID = IFD_ID.text;
            // Reads every field as plain text. The checks below only test for emptiness and
            // equality, so Grade, Class and Number are never parsed as numbers.
            string PW1 = IFD_Password1.text;
            string PW2 = IFD_Password2.text;
            string Name = IFD_Name.text;
            string Grade = IFD_Grade.text;
            string Class = IFD_Class.text;
            string Number = IFD_Number.text;
            string School = IFD_School.text;
            // An empty value here means every check passed. The else-if chain keeps only the first
            // failure in on-screen order, so a form with an empty ID and mismatched passwords
            // reports only the ID. The password test is C#'s ordinal, case-sensitive string
            // inequality.
            string NoticeText = "";

            // IsNullOrEmpty rejects only empty text, so a field holding just spaces passes.
            if (string.IsNullOrEmpty(ID))
                NoticeText = "아이디를 입력하지 않았습니다.";

            else if (string.IsNullOrEmpty(PW1))
                NoticeText = "비밀번호를 입력하지 않았습니다.";

            else if (string.IsNullOrEmpty(PW2))
                NoticeText = "비밀번호 확인을 하지 않았습니다.";

            else if (PW1 != PW2)
                NoticeText = "비밀번호가 일치하지 않습니다.";

            else if (string.IsNullOrEmpty(Name))
                NoticeText = "이름을 입력하지 않았습니다.";

            else if (string.IsNullOrEmpty(Grade))
                NoticeText = "학년을 입력하지 않았습니다.";

            else if (string.IsNullOrEmpty(Class))
                NoticeText = "반을 입력하지 않았습니다.";

            else if (string.IsNullOrEmpty(Number))
                NoticeText = "번호를 입력하지 않았습니다.";

            else if (string.IsNullOrEmpty(School))
                NoticeText = "학교이름을 입력하지 않았습니다.";

            // On any failure the notice page opens with the message, and this panel stays open
            // with its input intact.
            if (!string.IsNullOrEmpty(NoticeText))
            {
                Logo.NoticePage.gameObject.SetActive(true);
                Logo.NoticePage.StartSetUp(NoticeText);

                return;
            }

            // All fields are filled and the passwords match, so the panel collapses and EndSetUp's
            // completion reopens the login page.
            EndSetUp();
        }

        public void OnClick_JoinPage_Close()
        {
            // Closing without joining uses the same collapse, so it also returns to the login
            // page.
            EndSetUp();
        }
    }
}
