/*
 * Logo scene hook. When enabled, it restarts the logo music and opens the logo window; when
 * disabled, it closes that window, logging each step.
 */
using UnityEngine;

namespace Zensator.DreamTower
{
    public class FtScene_Logo : JScene, Interface_FtScene
    {
        /// <summary>
        /// Set in Awake, so it holds whichever instance woke last and is null before any has woken.
        /// </summary>
        public static FtScene_Logo Instance = null;

        public void Awake()
        {
            Instance = this;
        }

        public override void OnEnable()
        {
            JSoundManager.Instance.StopBGM();
            JSoundManager.Instance.PlayBGM("Logo_BGM");

            base.OnEnable();
            SceneInit();
        }

        public override void OnDisable()
        {
            base.OnDisable();
            SceneClear();
        }

        public void SceneInit()
        {
            FtLogger.ColorWrite(eLoggerColor.GREEN_Notice, "로고 씬 초기화");
            JSingleton<FtWindowManager>.Instance?.OpenUI(eWindowType.Logo);
        }

        public void SceneClear()
        {
            FtLogger.ColorWrite(eLoggerColor.GREEN_Notice, "로고 씬 클리어");
            JSingleton<FtWindowManager>.Instance?.CloseUI(eWindowType.Logo);
        }
    }
}
