/*
 * Lobby scene hook. When enabled, it restarts the lobby music, opens the lobby window and fades
 * the shared fade panel out. When disabled, it closes that window before the base teardown runs.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.DreamTower
{
    public class FtScene_Lobby : JScene, Interface_FtScene
    {
        public static FtScene_Lobby Instance = null;

        public void Awake()
        {
            Instance = this;
        }

        public override void OnEnable()
        {
            JSoundManager.Instance.StopBGM();
            JSoundManager.Instance.PlayBGM("Lobby_BGM");

            FtLogger.ColorWrite(eLoggerColor.GREEN_Notice, "로비 씬 초기화");
            SceneInit();
        }

        public override void OnDisable()
        {
            SceneClear();
            base.OnDisable();
        }

        public void SceneInit()
        {
            JSingleton<FtWindowManager>.Instance?.OpenUI(eWindowType.Lobby);

            Image pannel = JSingleton<FtWindowManager>.Instance.FadeInOutPannel;
            // Fades alpha to 0 over 2 seconds with an OutCubic ease. The panel stops catching
            // raycasts only after the fade completes, so input behind it stays blocked while it
            // fades.
            pannel.DOFade(0, 2).SetEase(Ease.OutCubic).OnComplete(() => {
                pannel.raycastTarget = false;
            });
        }

        public void SceneClear()
        {
            JSingleton<FtWindowManager>.Instance?.CloseUI(eWindowType.Lobby);
        }
    }
}
