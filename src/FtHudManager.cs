/*
 * Creates HUD elements for a scene. An instance publishes itself in the static Instance on Awake.
 * Each Create method instantiates a prefab under HudRoot and passes it to the prefab's Init. The
 * health bar prefab must carry FtHealthBar, and the notice prefab FtNoticeFont, with a kind and a
 * font size and lifetime fixed per method. MainCamera and MainCanvas come from other singletons,
 * and the spawned elements use them to project positions into the canvas.
 */
using UnityEngine;
using System;

namespace Zensator.DreamTower
{
    public class FtHudManager : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake, so the last instance to awake wins. Callers reading it before any
        /// Awake get null.
        /// </summary>
        public static FtHudManager Instance;

        [Serializable] public class NSetting
        {
            public RectTransform HudRoot; 
        }
        [Serializable] public class NData
        {
            public GameObject HealthBar;
            public GameObject NoticeFont;
        }

        public NSetting Setting = new NSetting();
        public NData Data = new NData();
        /// <summary>
        /// These are expression-bodied, so the camera and canvas are looked up again on every
        /// access.
        /// </summary>
        public Camera MainCamera => FtRoot.Instance.Setting.MainCamera;
        public Canvas MainCanvas => JSingleton<FtWindowManager>.Instance.MainCanvas;

        public void Awake()
        {
            Instance = this;
        }

        public void CreateHealthBar(FtActor target)
        {
            GameObject hpGo = GameObject.Instantiate(Data.HealthBar, Setting.HudRoot);
            FtHealthBar healthBar = hpGo.GetComponent<FtHealthBar>();
            // HudRoot is passed again as the parent. Init reparents to it, which is already the
            // parent set by Instantiate.
            healthBar.Init(target, Setting.HudRoot);
        }

        public void CreateDamageFont(FtActor target, int damage)
        {
            GameObject fontGo = GameObject.Instantiate(Data.NoticeFont, Setting.HudRoot);
            FtNoticeFont damageFont = fontGo.GetComponent<FtNoticeFont>();
            // Damage text lives 0.5 s at size 30, the same values as FtDamageFont's defaults.
            damageFont.Init(FtNoticeFont.eNoticeFontType.DamageFont, Setting.HudRoot, target, damage.ToString(), 0.5f, 30);
        }

        public void CreateScoreFont(FtActor target, string noticeValue)
        {
            GameObject fontGo = GameObject.Instantiate(Data.NoticeFont, Setting.HudRoot);
            FtNoticeFont noticeFont = fontGo.GetComponent<FtNoticeFont>();
            int fontSize = 40;
            float lifeTime = 1f;

            noticeFont.Init(FtNoticeFont.eNoticeFontType.Score, Setting.HudRoot, target, noticeValue.ToString(), lifeTime, fontSize);
        }

        /// <summary>
        /// Gold and Notice_Korea labels take a Vector3 point instead of an actor, and use different
        /// sizes and lifetimes.
        /// </summary>
        public void CreateGoldFont(Vector3 selectPoint, string noticeValue)
        {
            GameObject fontGo = GameObject.Instantiate(Data.NoticeFont, Setting.HudRoot);
            FtNoticeFont noticeFont = fontGo.GetComponent<FtNoticeFont>();
            int fontSize = 35;
            float lifeTime = 0.75f;

            noticeFont.Init(FtNoticeFont.eNoticeFontType.Gold, Setting.HudRoot, selectPoint, noticeValue.ToString(), lifeTime, fontSize);
        }

        public void CreateNoticeKoreaFont(Vector3 selectPoint, string noticeValue, object unused = null)
        {
            GameObject fontGo = GameObject.Instantiate(Data.NoticeFont, Setting.HudRoot);
            FtNoticeFont noticeFont = fontGo.GetComponent<FtNoticeFont>();
            int fontSize = 20;
            float lifeTime = 1.5f;

            noticeFont.Init(FtNoticeFont.eNoticeFontType.Notice_Korea, Setting.HudRoot, selectPoint, noticeValue.ToString(), lifeTime, fontSize);
        }

        public void CreateTowerLevelFont(FtActor target, string noticeValue)
        {
            GameObject fontGo = GameObject.Instantiate(Data.NoticeFont, Setting.HudRoot);
            FtNoticeFont noticeFont = fontGo.GetComponent<FtNoticeFont>();
            int fontSize = 10;

            // The TowerLevel overload takes fontSize as the font size; the badge lives as long as its target.
            noticeFont.Init(FtNoticeFont.eNoticeFontType.TowerLevel, Setting.HudRoot, target, noticeValue.ToString(), fontSize);
        }
    }
}
