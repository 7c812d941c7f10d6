// The main scene's in-game windows (Unity can't run here): in-game UI, tower menus, result, note.
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.DreamTower
{
    public static partial class FtSceneLayout
    {
        /// <summary>
        /// The window is created inactive, while its children are active. They only come alive once
        /// the window manager activates the window. The production panel pr receives the
        /// tower-block object.
        /// </summary>
        static FtWindow_InGame InGame(Transform canvas, FtWindowManager.NProduction pr)
        {
            var w = Add<FtWindow_InGame>("Window_InGame", canvas, false);
            var t = w.transform;
            // Below all in-game UI: while the boss moves towers it takes the touches meant for the map only.
            pr.InGameTowerBlockImage = Cover(Ui("InGameTowerBlockImage", t), 1920, 1080).gameObject;

            // Top bar: the code slides the icons inside their corner groups.
            var tb = Add<FtPopup_InGame_TopBar>("TopBar", t);
            var ic = tb.Icon;
            // The corner groups sit at y = 480: Left at x -840, Right at x 800, and Stats centred
            // at x 0.
            Transform left = At(Ui("Left", tb.transform), -840, 480), right = At(Ui("Right", tb.transform), 800, 480),
                mid = At(Ui("Stats", tb.transform), 0, 480);
            // Btn places each button through Row, and At then overrides that position and size.
            // Each Btn call still moves the shared row counter down by 70.
            ic.Exit = R(At(Btn("Top_Exit", left, "로비로", tb.OnClick_BackLobby), 0, 0, 90, 60));
            ic.Pause = R(At(Btn("Top_Pause", right, "일시정지", tb.OnClick_Pause), -126, 0, 90, 60));
            ic.CutScene = R(At(Btn("Top_Help", right, "도움말", tb.OnClick_CutScene), -22, 0, 90, 60));
            // All five stats start at the Stats origin with size 240x60. Each stat's glow image is
            // created inactive.
            ic.Wave = Stat("Wave", mid, "웨이브", out ic.Glow_Wave);
            // Each value text is a child of its stat, starts as "0" and is bound to one
            // eDynamicText type.
            Dyn("Tx_Wave", ic.Wave, eDynamicText.InGameStageLevel);
            ic.Score = Stat("Score", mid, "점수", out ic.Glow_Score);
            Dyn("Tx_Score", ic.Score, eDynamicText.InGameScore);
            ic.Monster = Stat("Monster", mid, "처치", out ic.Glow_Monster);
            Dyn("Tx_CurKill", ic.Monster, eDynamicText.InGameCurKillMonster);
            // The kill stat reads as current kills, a "/" text, then maximum kills, all children
            // of the Monster stat.
            Txt("Slash", ic.Monster, "/");
            Dyn("Tx_MaxKill", ic.Monster, eDynamicText.InGameMaxKillMonster);
            ic.Heart = Stat("Heart", mid, "하트", out ic.Glow_Heart);
            Dyn("Tx_Heart", ic.Heart, eDynamicText.InGameHeart);
            ic.Gold = Stat("Gold", mid, "골드", out ic.Glow_Gold);
            Dyn("Tx_Gold", ic.Gold, eDynamicText.InGameGold);

            var sp = Add<FtPopup_InGame_StartProduction>("StartProduction", t);
            var si = sp.Icon;
            // Img and Txt do not use Row, so these production pieces keep their default anchored
            // position.
            si.Background = R(Img("Background", sp.transform));
            si.Text_Comment1 = Txt("Text_Comment1", si.Background, "");
            si.Text_Comment2 = Txt("Text_Comment2", si.Background, "");
            si.Timer = Img("Timer", sp.transform);
            si.Text_Timer = Txt("Text_Timer", si.Timer.transform, "");
            si.FakeTimer = Txt("FakeTimer", si.Timer.transform, "");
            si.GameStart = R(Txt("GameStart", sp.transform, "게임 시작!"));
            // DstTimer has no graphic. It is a bare RectTransform that only marks the position
            // (-860, 300).
            sp.Production.DstTimer = Ui("DstTimer", sp.transform);
            sp.Production.DstTimer.anchoredPosition = new Vector2(-860, 300);

            // Quiz board along the bottom edge, clear of the map's construct points.
            var q = At(Add<FtPopup_InGame_Quiz>("Quiz", t), 0, -430);
            var qi = q.Icon;
            // The chained assignment stores the 1500x250 board both in qi.Background and in the
            // local qb, which parents the rest of the quiz.
            var qb = qi.Background = R(At(Img("Background", q.transform), 0, 0, 1500, 250));
            qi.BgCanvasgroup = qb.gameObject.AddComponent<CanvasGroup>();
            qi.Quiz_Description = At(Txt("Quiz_Description", qb, ""), 0, 80, 1400, 60);
            // Pick buttons are centred at x = -660 + 330i, which gives -660, -330, 0 and 330, each
            // 300 wide. The hint button sits at 660.
            for (int i = 0; i < 4; i++)
                qi.Pick4_Answer[i] = At(QuizBtn("Pick" + (i + 1), qb, q, i, false), -660 + 330 * i, -30, 300, 80);
            // OX buttons are centred at -330 and 0, the same x values as Pick2 and Pick3.
            for (int i = 0; i < 2; i++)
                qi.OX_Answer[i] = At(QuizBtn("OX" + (i + 1), qb, q, i, true), -330 + 330 * i, -30, 300, 80);
            At(Btn("Quiz_Hint", qb, "힌트", q.OnClick_Hint), 660, -30, 160, 80);
            // Img turns raycasts off, so the blocker switches them back on. It is created active
            // and added after the answer buttons, so it lies above them and takes clicks over the
            // 1500x200 area.
            var qk = At(Img("QuestBlocker", qb), 0, 0, 1500, 200);
            qk.raycastTarget = true;
            qi.QuestBlocker = qk.gameObject;
            // The combo effect is a child of the window, not of the quiz board, at (700, 0). Each
            // of its three Combo texts holds an inner "Text" child.
            var ce = q.Combo.ComboEffect = At(Ui("ComboEffect", t), 700, 0);
            for (int i = 0; i < 3; i++)
                Txt("Text", Txt("Combo" + (i + 1), ce, "").transform, "");
            Txt("Label", ce, "콤보!");

            // Help, pause and hint pause the game: each covers the screen, so nothing outside it takes a click.
            var h = Cover(Add<FtPopup_InGame_Help>("Help", t, false), 1920, 1080);
            Rows(-300);
            h.HelpImage = Img("HelpImage", h.transform);
            h.TextCount = Txt("TextCount", h.transform, "");
            Btn("Help_Left", h.transform, "<", h.OnClick_LeftArrow);
            Btn("Help_Right", h.transform, ">", h.OnClick_RightArrow);
            Btn("Help_Close", h.transform, "닫기", h.OnClick_Close);

            var pa = Cover(Add<FtPopup_InGame_Pause>("Pause", t, false), 1920, 1080);
            // The pause buttons stack at y 200, 130, 60 and -10 (Continue, Replay, Exit, Mute).
            // The title text stays at the centre.
            Rows(200);
            Txt("Title", pa.transform, "일시정지");
            Btn("Pause_Continue", pa.transform, "계속하기", pa.OnClick_Continue);
            Btn("Pause_Replay", pa.transform, "다시하기", pa.OnClick_Replay);
            Btn("Pause_Exit", pa.transform, "나가기", pa.OnClick_Exit);
            // MuteIcon is an Image added under the mute button after its "Text" label. The two
            // sprites use the keys FtResourceLayout builds from SpritePath + "UI/Mute...".
            pa.MuteIcon = Img("MuteIcon", Btn("Pause_Mute", pa.transform, "소리", pa.OnClick_Mute).transform);
            pa.MuteOn = Resources.Load<Sprite>("04. Sprite/UI/MuteOn");
            pa.MuteOff = Resources.Load<Sprite>("04. Sprite/UI/MuteOff");

            var hi = Cover(Add<FtPopup_InGame_Hint>("Hint", t, false), 1920, 1080);
            Rows(-150);
            Txt("Title", hi.transform, "힌트");
            hi.TextHint = Txt("TextHint", hi.transform, "");
            Btn("Hint_Close", hi.transform, "닫기", hi.OnClick_Close);

            // The same inactive 800x400 object is assigned to both the window's popup group and
            // the top bar. Its close button is the only Row control after Rows(-100), so it lands
            // at y -100.
            var bp = w.Popup.BlockPopup = tb.BlockPopup = Cover(Ui("BlockPopup", t, false), 800, 400).gameObject;
            Rows(-100);
            Txt("Text", bp.transform, "준비 중인 기능입니다.");
            Btn("Block_Close", bp.transform, "닫기", w.OnClick_BlockPopupClose);
            return w;
        }

        static RectTransform Stat(string name, Transform parent, string label, out Image glow)
        {
            var rt = At(Ui(name, parent), 0, 0, 240, 60);
            glow = Img("Glow_" + name, rt, false);
            Txt("Label", rt, label);
            return rt;
        }

        // Quiz answer button: Button + FtButton_QuizUI on one object, OnClick_Answer(index) and its EventTrigger.
        static FtButton_QuizUI QuizBtn(string name, Transform parent, FtPopup_InGame_Quiz q, int index, bool ox)
        {
            // OX buttons get no label (null). Pick buttons get an empty Text that later holds the
            // answer. The lambda captures the method parameter index, so each button keeps its own
            // value.
            var b = Btn(name, parent, ox ? null : "", () => q.OnClick_Answer(index));
            var t = b.transform;
            var f = b.gameObject.AddComponent<FtButton_QuizUI>();
            var c = f.Icon;
            c.TargetButton = b;
            // Runs before the state images and marks add any children, so the only Text found at
            // this point is the button's "Text" label.
            if (!ox) c.ButtonText = Lbl(b);
            c.NormalImage = Img("Img_Normal", t);
            c.PressImage = Img("Img_Press", t);
            if (ox)
            {
                c.OImage = Mark("OImage", t, "O");
                c.OImage_Press = Mark("OImage_Press", t, "O");
                c.XImage = Mark("XImage", t, "X");
                c.XImage_Press = Mark("XImage_Press", t, "X");
            }
            c.Mark_O = Mark("Mark_O", t, "정답!");
            c.Mark_X = Mark("Mark_X", t, "오답!");
            // The quiz buttons register no PointerEnter entry (null); they react only to down,
            // exit and up.
            Trig(b.gameObject, null, f.OnEvent_PointerDown, f.OnEvent_PointerExit, f.OnEvent_PointerUp);
            return f;
        }

        /// <summary>
        /// A mark is an inactive-raycast Image with a centred Text child that shows the given
        /// string.
        /// </summary>
        static Image Mark(string name, Transform parent, string text)
        {
            var i = Img(name, parent);
            Txt("Text", i.transform, text);
            return i;
        }

        static FtWindow_ConstructMenu ConstructMenu(Transform canvas)
        {
            var w = Add<FtWindow_ConstructMenu>("Window_ConstructMenu", canvas, false);
            var root = Ui("Root", w.transform);
            w.ButtonRoot = root.gameObject;
            // Child i of Root is the set for i+3 level-1 towers; buttons get the defenders' names at run time.
            for (int n = 3; n <= 6; n++)
            {
                var set = Ui("Set" + n, root);
                for (int i = 0; i < n; i++)
                {
                    // x = (i - (n - 1) / 2) * 130 centres each set. For n = 4 the buttons sit at
                    // -195, -65, 65 and 195, all at y 110. With a null label, the "Cost" text
                    // becomes the button's only Text.
                    var b = At(Btn("Tower" + (i + 1), set, null), (i - (n - 1) / 2f) * 130, 110, 120, 120);
                    var c = b.gameObject.AddComponent<FtConstructButton>();
                    Txt("Cost", b.transform, "");
                    // States returns the images in the order normal, press, hover, and the tuple
                    // assignment relies on that order.
                    var im = States(b.transform);
                    (c.Icon, c.PressIcon, c.HoverImage) = (im[0], im[1], im[2]);
                    b.gameObject.AddComponent<FtButton_Construct>();
                }
            }
            return w;
        }

        static FtWindow_UpgradeMenu UpgradeMenu(Transform canvas)
        {
            var w = Add<FtWindow_UpgradeMenu>("Window_UpgradeMenu", canvas, false);
            // Index 0 is passed for upgrade and 1 for sell. The window keeps the two cost texts
            // returned by MenuBtn.
            w.UpgradeCostText = MenuBtn("Btn_Upgrade", w.transform, "업그레이드", () => w.OnClick_Menu(0), -80);
            w.CellCostText = MenuBtn("Btn_Sell", w.transform, "판매", () => w.OnClick_Menu(1), 80);
            return w;
        }

        // Upgrade/sell button (FtButton_Upgrade wires its own EventTrigger); returns its cost text.
        static Text MenuBtn(string name, Transform parent, string label, UnityEngine.Events.UnityAction onClick, float x)
        {
            // The children end up as the label "Text", then the three state images, then "Cost".
            // Only the Cost text is returned.
            var b = At(Btn(name, parent, label, onClick), x, 110, 150, 100);
            States(b.transform);
            b.gameObject.AddComponent<FtButton_Upgrade>();
            return Txt("Cost", b.transform, "");
        }

        static FtWindow_InGameResult Result(Transform canvas)
        {
            // Rows(-150) places the four result buttons at y -150, -220, -290 and -360. The
            // success and failure title roots are both created active.
            var w = Cover(Add<FtWindow_InGameResult>("Window_GameResult", canvas, false), 1920, 1080);
            Rows(-150);
            var t = w.transform;
            var m = w.Mapping;
            var s = Ui("TitleSuccess", t);
            m.TitleSuccessRoot = s.gameObject;
            Txt("Title", s, "스테이지 성공!");
            m.Success_RibbonL = R(Img("RibbonL", s));
            m.Success_RibbonR = R(Img("RibbonR", s));
            m.Success_StarL = R(Txt("StarL", s, "★"));
            m.Success_StarM = R(Txt("StarM", s, "★"));
            m.Success_StarR = R(Txt("StarR", s, "★"));
            var f = Ui("TitleFail", t);
            m.TitleFailRoot = f.gameObject;
            Txt("Title", f, "스테이지 실패...");
            m.Fail_Glow = R(Img("Glow", f));
            m.Fail_SpearL = R(Img("SpearL", f));
            m.Fail_SpearR = R(Img("SpearR", f));
            Txt("Label_Score", t, "점수");
            // Each result value is a dynamic text that starts at "0" and is bound to its
            // GameResult type.
            Dyn("Score", t, eDynamicText.GameResultScore);
            Txt("Label_MaxCombo", t, "최대 콤보");
            Dyn("MaxCombo", t, eDynamicText.GameResultMaxCombo);
            Txt("Label_Answer", t, "정답");
            Dyn("AnswerCount", t, eDynamicText.GameResultAnswerCount);
            Txt("Label_Error", t, "오답");
            Dyn("ErrorCount", t, eDynamicText.GameResultErrorCount);
            ResultBtn("Result_Lobby", t, "로비로", w.OnClick_BackLobby);
            ResultBtn("Result_Rank", t, "랭킹", w.OnClick_Rank);
            ResultBtn("Result_Next", t, "다음 스테이지", w.OnClick_NextStage);
            ResultBtn("Result_Note", t, "오답노트", w.OnClick_OpenQuestNotice);
            // An inactive 800x400 popup. Rows(-100) puts its close button at y -100.
            var bp = w.BlockPopup = Cover(Ui("BlockPopup", t, false), 800, 400).gameObject;
            Rows(-100);
            Txt("Text", bp.transform, "준비 중인 기능입니다.");
            Btn("ResultBlock_Close", bp.transform, "닫기", w.OnClick_CloseBlockPopup);
            return w;
        }

        static void ResultBtn(string name, Transform parent, string label, UnityEngine.Events.UnityAction onClick)
        {
            var b = Btn(name, parent, label, onClick);
            States(b.transform);
            b.gameObject.AddComponent<FtButton_GameResult>();
        }

        static FtWindow_QuestNote QuestNote(Transform canvas)
        {
            // Only Btn calls use Row here: Prev, Next and Back land at y -300, -370 and -440. The
            // texts and answer slots sit at the centre.
            var w = Cover(Add<FtWindow_QuestNote>("Window_QuestNote", canvas, false), 1920, 1080);
            Rows(-300);
            var t = w.transform;
            var m = w.Mapping;
            Txt("Title", t, "오답노트");
            m.Tx_QuestNumber = Txt("Tx_QuestNumber", t, "");
            m.Tx_Quest = Txt("Tx_Quest", t, "");
            m.Tx_Soulution = Txt("Tx_Soulution", t, "");
            for (int i = 0; i < 4; i++)
                m.PickAnswer[i] = NoteItem("NotePick" + (i + 1), t, false);
            for (int i = 0; i < 2; i++)
                m.OXAnswer[i] = NoteItem("NoteOX" + (i + 1), t, true);
            Btn("Note_Prev", t, "<", w.OnClick_BackQuest);
            Btn("Note_Next", t, ">", w.OnClick_NextQuest);
            Btn("Note_Back", t, "결과로 돌아가기", w.OnClick_BackGameResult);
            return w;
        }

        // Wrong-answer note slot: the marks are direct children found by name.
        static FtItem_QuestNoteAnswer NoteItem(string name, Transform parent, bool ox)
        {
            // Every slot has CollectMark, WrongMark and WrongImage. OX slots add OImage and XImage
            // texts, while pick slots add a Text_Answer.
            var it = Add<FtItem_QuestNoteAnswer>(name, parent);
            var t = it.transform;
            Txt("CollectMark", t, "정답");
            Txt("WrongMark", t, "고른 답");
            Img("WrongImage", t);
            if (ox)
            {
                Txt("OImage", t, "O");
                Txt("XImage", t, "X");
            }
            else
                Txt("Text_Answer", t, "");
            return it;
        }
    }
}
