// The main scene that Unity would load from the scene file (Unity can't run here): root, managers,
// cameras, canvases, every window and popup with its Inspector fields, buttons wired to handlers.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Zensator.DreamTower
{
    public static partial class FtSceneLayout
    {
        /// <summary>
        /// Holds the parentless objects to switch on at the end of Build. It is cleared first, so a
        /// second Build does not reactivate an earlier build's roots.
        /// </summary>
        static readonly List<GameObject> _roots = new List<GameObject>();

        // Builds every root inactive, sets the fields, then activates the roots (Awake/OnEnable run then).
        public static FtRoot Build()
        {
            _roots.Clear();
            Obj("EventSystem", null).AddComponent<EventSystem>();
            // Both cameras are placed 30 units up, looking straight down, with orthographic size
            // 9. Only the main camera gets the MainCamera tag.
            Camera main = Cam("MainCamera"), post = Cam("PostCamera");
            main.gameObject.tag = "MainCamera";
            Obj("03. InGameObjectRoot", null);
            Obj("JWindowManager", null).AddComponent<JWindowManager>();

            var wm = Obj("UI", null).AddComponent<FtWindowManager>();
            // With ScreenSpaceOverlay, the sorting order 10 draws Canvas_Post above Canvas_Main.
            // The fade and loading panels placed on it therefore cover every window.
            Canvas mc = Cv("Canvas_Main", wm.transform, 0), pc = Cv("Canvas_Post", wm.transform, 10);
            wm.CanvasUI.MainCanvas = mc;
            wm.CanvasUI.PostCanvas = pc;
            // HUD numbers and bars only show; the pointer passes through them to the world.
            var hudRoot = Ui("HudRoot", mc.transform);
            hudRoot.gameObject.AddComponent<CanvasGroup>().blocksRaycasts = false;
            var w = wm.WindowsUI;
            var m = mc.transform;
            // Creation order is sibling order, so a later window draws and hit-tests above an
            // earlier one. QuestNote ends up topmost on the main canvas.
            w.Logo = Logo(m);
            w.Lobby = Lobby(m);
            w.Rank = Rank(m);
            w.InGame = InGame(m, wm.Production);
            w.ConstructMenu = ConstructMenu(m);
            w.UpgradeMenu = UpgradeMenu(m);
            w.GameResult = Result(m);
            w.QuestNote = QuestNote(m);
            var pr = wm.Production;
            // Cover adds the Image that GetComponent then fetches. The fade panel starts fully
            // transparent black (alpha 0).
            pr.FadeInOutPannel = Cover(Ui("FadeInOutPannel", pc.transform), 1920, 1080).GetComponent<Image>();
            pr.FadeInOutPannel.color = new Color(0, 0, 0, 0);
            // The loading image is created active and carries a centred text.
            pr.LoadingImageRt = Cover(Ui("LoadingImage", pc.transform), 1920, 1080);
            pr.LoadingImage = pr.LoadingImageRt.GetComponent<Image>();
            Txt("Text", pr.LoadingImageRt, "로딩 중...");

            var hud = Obj("HudManager", null).AddComponent<FtHudManager>();
            hud.Setting.HudRoot = hudRoot;
            // Both prefabs are loaded by the keys FtResourceLayout registered. RegisterAll has to
            // run before this.
            hud.Data.HealthBar = Resources.Load<GameObject>("05. UI/HealthBar");
            hud.Data.NoticeFont = Resources.Load<GameObject>("05. UI/NoticeFont");
            Obj("DynamicTextManager", null).AddComponent<FtDynamicTextManager>();

            // The range display has three child objects, each with a SpriteRenderer. The in-game
            // scene receives it through Interaction.RangeUI.
            var range = Obj("RangeUI", null).AddComponent<FtTowerInteraction>();
            range.FullRange = Obj("FullRange", range.transform);
            range.OutLine = Obj("OutLine", range.transform);
            range.Circle = Obj("Circle", range.transform);
            range.FullRange.AddComponent<SpriteRenderer>();
            range.OutLine.AddComponent<SpriteRenderer>();
            range.Circle.AddComponent<SpriteRenderer>();

            var root = Obj("FtRoot", null).AddComponent<FtRoot>();
            var s = root.Setting;
            // Reads the data file at FtConstValue.ExcelPath under the application's base
            // directory. File.ReadAllBytes throws if the file is missing, which stops Build.
            s.DataInfoJson = new TextAsset(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, FtConstValue.ExcelPath)));
            s.MainCamera = main;
            s.PostCamera = post;
            var sm = Obj("SceneManager", root.transform).transform;
            sm.gameObject.AddComponent<JSceneManager>();
            // The three scene objects are named from fields of Setting and created inactive under
            // SceneManager. Build never activates them.
            Obj(s.LogoScene, sm, false).AddComponent<FtScene_Logo>();
            Obj(s.LobbyScene, sm, false).AddComponent<FtScene_Lobby>();
            Obj(s.MainGameScene, sm, false).AddComponent<FtScene_InGame>().Interaction.RangeUI = range;
            Obj("SoundManager", root.transform).AddComponent<JSoundManager>();
            Obj("FrameChecker", root.transform).AddComponent<FtFrameChecker>();
            // The data centre gets a reference to the lobby window built above.
            Obj("DataCenter", root.transform).AddComponent<FtDataCenter>().lobby = w.Lobby;
            Obj("PrefabManager", root.transform).AddComponent<FtPrefabManager>();

            // Roots switch on in creation order: EventSystem and the cameras first, FtRoot last.
            // FtRoot's children, including SceneManager and DataCenter, therefore activate after
            // every manager root.
            foreach (var go in _roots)
                go.SetActive(true);
            return root;
        }

        #region Logo, lobby and rank windows
        /// <summary>
        /// The logo window is created inactive. Rows(-300) puts its three buttons at y -300, -370
        /// and -440.
        /// </summary>
        static FtWindow_Logo Logo(Transform canvas)
        {
            var w = Add<FtWindow_Logo>("Window_Logo", canvas, false);
            var t = w.transform;
            Rows(-300);
            Txt("Title", t, "드림타워");
            Btn("Btn_LogIn", t, "로그인", w.OnClick_MainPage_LogInPageOpen);
            Btn("Btn_Guest", t, "게스트 로그인", w.TempGuestLogIn);
            Btn("Btn_Exit", t, "게임 종료", w.OnClick_MainPage_ExitGame);

            var li = Add<FtPopup_Logo_LogIn>("LogInPage", t, false);
            li.gameObject.AddComponent<CanvasGroup>();
            li.ProductionTime = 0.5f;
            // This background is a Cover without the CanvasGroup that Panel adds. Rows(200) then
            // runs through every Row control: Close at 200, ID 130, Password 60, Enter -10, Guest
            // -80, Join -150, Find -220.
            var bg = li.Background = Cover(Ui("Background", li.transform), 720, 506);
            Rows(200);
            Txt("Title", bg, "로그인");
            Btn("LogIn_Close", bg, "닫기", li.OnClick_LogInPage_Close);
            // The P_ groups share the screen centre, so the single row counter keeps their
            // controls from overlapping even though the groups are different parents.
            var p = Ui("P_ID", bg);
            li.P_ID = p.gameObject;
            Txt("Label", p, "아이디");
            li.ID = Field("ID", p);
            p = Ui("P_PW", bg);
            li.P_PW = p.gameObject;
            Txt("Label", p, "비밀번호");
            li.Password = Field("Password", p);
            p = Ui("P_Buttons", bg);
            li.P_Buttons = p.gameObject;
            Btn("LogIn_Enter", p, "로그인", li.OnClick_LogInEnterLobby);
            Btn("LogIn_Guest", p, "게스트 로그인", li.OnClick_LogInPage_OpenGuestLoginPage);
            p = Ui("P_TextButtons", bg);
            li.P_TextButtons = p.gameObject;
            TextBtn("LogIn_Join", p, "회원가입", li.OnClick_LogInPage_JoinMemberShip);
            TextBtn("LogIn_Find", p, "아이디/비밀번호 찾기", li.OnClick_LogInPage_OpenFindDatapage);

            var g = Add<FtPopup_Logo_GuestLogIn>("GuestLogInPage", t, false);
            bg = g.Background = Panel("Background", g.transform, 720, 386);
            Rows(150);
            Txt("Title", bg, "게스트 로그인 (학년 선택)");
            Btn("Guest_Close", bg, "닫기", g.OnClick_GuestLogInPage_Close);
            // Four options are added for i from 3 to 6, so option index 0 is the first grade
            // listed.
            g.SelectGrade = Control<Dropdown>("SelectGrade", bg);
            for (int i = 3; i <= 6; i++)
                g.SelectGrade.options.Add(new Dropdown.OptionData(i + "학년"));
            g.LogInButton = Btn("Guest_LogIn", bg, "입장하기", g.OnClick_GuestLogInPage_LogIn).gameObject;

            var j = Add<FtPopup_Logo_JoinMemberShip>("JoinPage", t, false);
            bg = j.Background = Panel("Background", j.transform, 720, 856);
            // Rows(380) on the 856-high panel: Close at 380, the eight fields from 310 down to
            // -180, and Join at -250.
            Rows(380);
            Txt("Title", bg, "회원가입");
            Btn("Join_Close", bg, "닫기", j.OnClick_JoinPage_Close);
            j.IFD_ID = Field("IFD_ID", bg);
            j.IFD_Password1 = Field("IFD_Password1", bg);
            j.IFD_Password2 = Field("IFD_Password2", bg);
            j.IFD_Name = Field("IFD_Name", bg);
            j.IFD_Grade = Field("IFD_Grade", bg);
            j.IFD_Class = Field("IFD_Class", bg);
            j.IFD_Number = Field("IFD_Number", bg);
            j.IFD_School = Field("IFD_School", bg);
            j.JoinButton = Btn("Join_Join", bg, "가입하기", j.OnClick_JoinPage_Join).gameObject;

            // These three pages are created inactive with no fields set.
            Add<FtPopup_Logo_FindData>("FindDataPage", t, false);
            Add<FtPopup_Logo_FindID>("FindIdPage", t, false);
            Add<FtPopup_Logo_FindPassword>("FindPwPage", t, false);

            var n = Add<FtPopup_Logo_Notice>("NoticePage", t, false);
            bg = n.Background = Panel("Background", n.transform, 600, 300);
            Rows(-80);
            n.NoticeText = Txt("NoticeText", bg, "");
            Btn("Notice_OK", bg, "확인", n.OnClick_Notice_Close);
            return w;
        }

        // FtTextButton (hover grows RtHover) with its EventTrigger.
        static void TextBtn(string name, Transform parent, string label, UnityAction onClick)
        {
            // The label is created by Btn before the state images, so Lbl finds "Text". RtHover is
            // the hover image's RectTransform.
            var b = Btn(name, parent, label, onClick);
            var f = b.gameObject.AddComponent<FtTextButton>();
            var st = States(b.transform);
            f.ButtonText = Lbl(b);
            (f.NormalImage, f.PressImage, f.HoverImage) = (st[0], st[1], st[2]);
            f.RtHover = R(st[2]);
            Trig(b.gameObject, f.OnEvent_PointerEnter, f.OnEvent_PointerDown, f.OnEvent_PointerExit, f.OnEvent_PointerUp);
        }

        static FtWindow_Lobby Lobby(Transform canvas)
        {
            var w = Add<FtWindow_Lobby>("Window_Lobby", canvas, false);
            var root = Ui("Popups", w.transform);
            w.PopupRoot = root.gameObject;

            // MainPage is the only active page under Popups. The other lobby pages are created
            // inactive.
            var m = Add<FtPopup_Lobby_Main>("MainPage", root);
            var bg = m.Background = Panel("Background", m.transform, 720, 506);
            // The lobby buttons stack at y 150, 80, 10 and -60.
            Rows(150);
            Txt("Title", bg, "로비");
            m.Icon.Stage = Btn("Lobby_Stage", bg, "스테이지 선택", m.OnClick_PageOpenMainStageSelect).gameObject;
            Btn("Lobby_MyInfo", bg, "내 정보", m.OnClick_PageOpenMyInfo);
            Btn("Lobby_Rank", bg, "랭킹", m.OnClick_PageOpenRank);
            Btn("Lobby_BackLogo", bg, "로고 화면으로", m.OnClick_BackLogo);

            var s = Add<FtPopup_Lobby_StageSelect>("StageSelectPage", root, false);
            bg = s.Background = Panel("Background", s.transform, 1000, 810);
            Rows(300);
            Txt("Title", bg, "스테이지 선택");
            var st = new GameObject[6];
            for (int i = 0; i < 6; i++)
            {
                // k copies i because a lambda captures the for-loop variable itself. Without the
                // copy, every button would see i's final value, 6.
                int k = i;
                var b = Btn("Stage" + (i + 1), bg, "스테이지 " + (i + 1), () => s.OnClick_PageOpenSubStageSelect(k));
                var f = b.gameObject.AddComponent<FtButton>();
                var im = States(b.transform);
                (f.NormalImage, f.PressImage, f.HoverImage, f.ButtonText) = (im[0], im[1], im[2], Lbl(b));
                var sb = b.gameObject.AddComponent<FtButton_StageSelect>();
                // Both button slots of the stage selector point at the same FtButton.
                sb.Button1 = sb.Button2 = f;
                Trig(b.gameObject, sb.OnEvent_PointerEnter, sb.OnEvent_PointerDown, sb.OnEvent_PointerExit, sb.OnEvent_PointerUp);
                st[i] = b.gameObject;
            }
            var ic = s.Icon;
            (ic.Stage1, ic.Stage2, ic.Stage3, ic.Stage4, ic.Stage5, ic.Stage6) = (st[0], st[1], st[2], st[3], st[4], st[5]);
            Btn("Stage_Close", bg, "닫기", s.OnClick_PageCloseMainStageSelect);

            var ss = Add<FtPopup_Lobby_SubStageSelect>("SubStageSelectPage", root, false);
            bg = ss.Background = Panel("Background", ss.transform, 1000, 320);
            Rows(110);
            Txt("Title", bg, "단계 선택");
            var subs = new FtButton_SubStageSelect[3];
            for (int i = 0; i < 3; i++)
            {
                // This Btn gets no onClick. The listener is added later, once f exists, and
                // captures f, which is a fresh variable on each loop pass.
                var b = Btn("Sub" + (i + 1), bg, (i + 1).ToString());
                b.gameObject.AddComponent<CanvasGroup>();
                var f = subs[i] = b.gameObject.AddComponent<FtButton_SubStageSelect>();
                // The sub-stage indices are 0, 1 and 2.
                f.MySubStageIndex = i;
                f.TargetButton = b;
                f.ButtonText = Lbl(b);
                var im = States(b.transform);
                (f.Icon.NormalImage, f.Icon.PressImage, f.Icon.HoverImage) = (im[0], im[1], im[2]);
                f.Icon.NormalImage_Gray = Img("Img_Normal_Gray", b.transform);
                f.Icon.PressImage_Gray = Img("Img_Press_Gray", b.transform);
                b.onClick.AddListener(() => ss.OnClick_EnterStage(f));
                Trig(b.gameObject, f.OnEvent_PointerEnter, f.OnEvent_PointerDown, f.OnEvent_PointerExit, f.OnEvent_PointerUp);
            }
            (ss.Icon.Sub1, ss.Icon.Sub2, ss.Icon.Sub3) = (subs[0], subs[1], subs[2]);
            Btn("SubStage_Close", bg, "닫기", ss.OnClick_Close);

            var mi = Add<FtPopup_Lobby_MyInfo>("MyInfoPage", root, false);
            bg = mi.Background = Panel("PopupBackground", mi.transform, 720, 759);
            // The eight info rows are plain Ui objects at the centre, so only MyInfo_Close takes a
            // row, at y -300.
            Rows(-300);
            Txt("Title", bg, "내 정보");
            string[] rows = { "School", "Grade", "MyClass", "Name", "Number", "Teacher", "MaxScore", "MaxStage" },
                labels = { "학교", "학년", "반", "이름", "번호", "선생님", "최고 점수", "최고 스테이지" };
            // Eight rows, each with a "Label" and an empty "Text", stored in the order of the rows
            // array that the tuple below reads.
            var r = new GameObject[8];
            for (int i = 0; i < 8; i++)
            {
                var row = Ui(rows[i], bg);
                Txt("Label", row, labels[i]);
                Txt("Text", row, "");
                r[i] = row.gameObject;
            }
            var mc = mi.Icon;
            (mc.School, mc.Grade, mc.MyClass, mc.Name, mc.Number, mc.Teacher, mc.MaxScore, mc.MaxStage) = (r[0], r[1], r[2], r[3], r[4], r[5], r[6], r[7]);
            Btn("MyInfo_Close", bg, "닫기", mi.OnClick_PageCloseMyInfoTemp);
            return w;
        }

        static FtWindow_Rank Rank(Transform canvas)
        {
            var w = Add<FtWindow_Rank>("Window_Rank", canvas, false);
            // Rows(450) places FindMe at y 450 and Close at 380. The list content sits at (0,
            // -200) with size 1000x500.
            var bg = w.Background = Panel("Background", w.transform, 1400, 1000);
            Rows(450);
            Txt("Title", bg, "랭킹");
            var my = Ui("MyData", bg);
            var d = w.MyData;
            d.Rank = Txt("MyRank", my, "");
            d.GoldTrophy = Txt("MyGoldTrophy", my, "금메달").gameObject;
            d.SilverTrophy = Txt("MySilverTrophy", my, "은메달").gameObject;
            d.BronzTrophy = Txt("MyBronzTrophy", my, "동메달").gameObject;
            d.Info = Txt("MyInfo", my, "");
            d.Score = Txt("MyScore", my, "");
            w.Content = At(Ui("Content", bg), 0, -200, 1000, 500);
            // The list item template comes from the "05. UI/LstItem_Rank" prefab registered by
            // FtResourceLayout.
            w.LstItem = Resources.Load<FtLstItem_Rank>("05. UI/LstItem_Rank");
            Btn("Rank_FindMe", bg, "내 순위 찾기", w.OnClick_FindMyRank);
            Btn("Rank_Close", bg, "닫기", w.OnClick_CloseRank);
            return w;
        }
        #endregion

        #region Helpers
        /// <summary>
        /// A parentless object is switched off at once. It is queued for activation only if it was
        /// asked to be active, so a root requested inactive stays off. Children take the requested
        /// state directly, but stay inactive in the hierarchy until their root activates.
        /// </summary>
        static void Place(GameObject go, Transform parent, bool active)
        {
            if (parent == null)
            {
                go.SetActive(false);
                if (active) _roots.Add(go);
                return;
            }
            go.transform.SetParent(parent, false);
            go.SetActive(active);
        }

        static GameObject Obj(string name, Transform parent, bool active = true)
        {
            var go = new GameObject(name);
            Place(go, parent, active);
            return go;
        }

        static RectTransform Ui(string name, Transform parent, bool active = true)
        {
            // Creating the object with typeof(RectTransform) gives it a RectTransform from the
            // start.
            var go = new GameObject(name, typeof(RectTransform));
            Place(go, parent, active);
            return go.GetComponent<RectTransform>();
        }

        static T Add<T>(string name, Transform parent, bool active = true) where T : Component
            => Ui(name, parent, active).gameObject.AddComponent<T>();

        static RectTransform R(Component c) => c.GetComponent<RectTransform>();

        static Camera Cam(string name)
        {
            var c = Obj(name, null).AddComponent<Camera>();
            c.transform.position = new Vector3(0, 30, 0);
            c.transform.rotation = Quaternion.Euler(90, 0, 0);
            c.orthographicSize = 9;
            return c;
        }

        /// <summary>
        /// Each canvas is a 1920x1080 screen overlay, and the order argument sets which canvas
        /// draws on top.
        /// </summary>
        static Canvas Cv(string name, Transform parent, int order)
        {
            var c = Add<Canvas>(name, parent);
            c.renderMode = RenderMode.ScreenSpaceOverlay;
            c.sortingOrder = order;
            R(c).sizeDelta = new Vector2(1920, 1080);
            return c;
        }

        // Labels and decorations take no raycasts, so only controls and panels catch the pointer.
        static Text Txt(string name, Transform parent, string text)
        {
            // Txt always creates an active object; only Img can start inactive.
            var t = Add<Text>(name, parent);
            t.text = text;
            t.raycastTarget = false;
            return t;
        }

        static Image Img(string name, Transform parent, bool active = true)
        {
            var i = Add<Image>(name, parent, active);
            i.raycastTarget = false;
            return i;
        }

        /// <summary>
        /// A w of 0 or less leaves the size as it is. For example, At(x, -840, 480) only moves x.
        /// </summary>
        static T At<T>(T c, float x, float y, float w = 0, float h = 0) where T : Component
        {
            var rt = R(c);
            rt.anchoredPosition = new Vector2(x, y);
            if (w > 0) rt.sizeDelta = new Vector2(w, h);
            return c;
        }

        // An Image that takes the pointer over the given size (a popup covering what lies below).
        static T Cover<T>(T c, float w, float h) where T : Component
        {
            // The added Image keeps its default raycast target, unlike Img and Txt, so the covered
            // area takes the pointer.
            c.gameObject.AddComponent<Image>();
            return At(c, 0, 0, w, h);
        }

        // A popup background: Cover + CanvasGroup (the popups block their input through it while animating).
        static RectTransform Panel(string name, Transform parent, float w, float h)
        {
            // Panel is the same as Cover plus a CanvasGroup on the background.
            var rt = Cover(Ui(name, parent), w, h);
            rt.gameObject.AddComponent<CanvasGroup>();
            return rt;
        }

        // Controls of a page stack in rows downwards from Rows(top); their parents all share the screen centre.
        static float _row;
        static void Rows(float top) => _row = top;
        /// <summary>
        /// Returns the counter's value before the decrement. After Rows(200) the controls land at y
        /// 200, 130 and 60, each 360x56.
        /// </summary>
        static T Row<T>(T c) where T : Component => At(c, 0, (_row -= 70) + 70, 360, 56);

        // A button with an Image, a child Text "Text" as its label (null: none) and its onClick handler.
        static Button Btn(string name, Transform parent, string label, UnityAction onClick = null)
        {
            // Every Btn consumes a row, even when the caller moves it with At afterwards.
            var rt = Row(Ui(name, parent));
            rt.gameObject.AddComponent<Image>();
            var b = rt.gameObject.AddComponent<Button>();
            if (label != null) Txt("Text", rt, label);
            if (onClick != null) b.onClick.AddListener(onClick);
            return b;
        }

        /// <summary>
        /// Passing true includes inactive children. The first Text in hierarchy order is returned,
        /// which is the "Text" label when Btn made one.
        /// </summary>
        static Text Lbl(Component c) => c.GetComponentInChildren<Text>(true);

        /// <summary>
        /// An Image background is created first, and the control of type T is added on top of it.
        /// </summary>
        static T Control<T>(string name, Transform parent) where T : Selectable
            => Row(Add<Image>(name, parent)).gameObject.AddComponent<T>();

        static InputField Field(string name, Transform parent) => Control<InputField>(name, parent);

        // EventTrigger entries as the scene sets them (null: no entry).
        static void Trig(GameObject go, Action enter, Action down, Action exit, Action up)
        {
            // Entries are added in the order enter, down, exit, up. Each callback ignores the
            // event data and calls its action.
            var et = go.AddComponent<EventTrigger>();
            void E(EventTriggerType type, Action a)
            {
                if (a == null) return;
                var e = new EventTrigger.Entry { eventID = type };
                e.callback.AddListener(_ => a());
                et.triggers.Add(e);
            }
            E(EventTriggerType.PointerEnter, enter);
            E(EventTriggerType.PointerDown, down);
            E(EventTriggerType.PointerExit, exit);
            E(EventTriggerType.PointerUp, up);
        }

        static FtDynamicText Dyn(string name, Transform parent, eDynamicText type)
        {
            var t = Txt(name, parent, "0");
            var d = t.gameObject.AddComponent<FtDynamicText>();
            d.MyType = type;
            d.TargetText = t;
            // Dynamic texts use font size 30 by default, with 40 as the maximum.
            d.DSize.DefaultFontSize = 30;
            d.DSize.MaxFontSize = 40;
            return d;
        }

        // Img_Normal / Img_Press / Img_Hover children (FtButton_Construct, _Upgrade, _GameResult find them by name).
        static Image[] States(Transform t)
            => new[] { Img("Img_Normal", t), Img("Img_Press", t), Img("Img_Hover", t) };
        #endregion
    }
}
