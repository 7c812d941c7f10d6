// The resources Unity would load from Resources folders: prefabs built in plain C# (kept out of the
// scene as Engine.CreatePrefab assets) and placeholder sprites, registered under the paths the code loads.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.DreamTower
{
    /// <summary>
    /// RegisterAll has to run before FtSceneLayout.Build, because the scene code calls
    /// Resources.Load on keys registered here, such as "05. UI/HealthBar" and "04.
    /// Sprite/UI/MuteOn". Each key is one of these folder prefixes followed by the asset's own
    /// path.
    /// </summary>
    public static class FtResourceLayout
    {
        /// <summary>
        /// Every registered key is a prefix plus a name. For example, SpritePath + "UI/MuteOn"
        /// gives "04. Sprite/UI/MuteOn", the exact string the pause popup loads.
        /// </summary>
        const string BgPath = "00. Background/", FxPath = "03. Effect/", SpritePath = "04. Sprite/", UiPath = "05. UI/";
        // Ground, paths and points lie at y = 0; every actor's collider centre sits 0.5 above its root,
        // so tower shots (moving in XZ only) meet monsters at one height.
        static readonly Vector3 Centre = new Vector3(0, 0.5f, 0);

        public static void RegisterAll()
        {
            Stage();
            Actors();
            Effects();
            Hud();
            // Registers HelpImage_0 through HelpImage_13 under "04. Sprite/HelpImage/".
            for (int i = 0; i < 14; i++)
                Sprite("HelpImage/HelpImage_" + i);
            Sprite("UI/MuteOn");
            Sprite("UI/MuteOff");
        }

        // 맵, 몬스터 길, 건설 포인트, 성
        static void Stage()
        {
            // The camera marker is a child of the map prefab, 30 units above the ground. Rotating
            // it 90 degrees about X makes it look straight down.
            var cam = Child("StageCameraPosition", Prefab(BgPath + "00. Maps/Map_Default"), new Vector3(-1, 30, -0.75f));
            cam.transform.rotation = Quaternion.Euler(90, 0, 0);

            // Map points are given as (x, z) pairs and lifted to y = 0 by V. Path_Single and the
            // first lane of Path_Double share this array.
            Vector3[] path0 = { V(-14, 4), V(-6, 4), V(-6, -4), V(4, -4), V(10, 0), V(12, 0) };
            Path(Prefab(BgPath + "02. Load/Path_Single"), path0);
            var two = Prefab(BgPath + "02. Load/Path_Double");
            Path(two, path0);
            // The second lane ends at (12, 0), the same end point as path0, so both lanes of
            // Path_Double meet there.
            Path(two, V(-14, -8), V(0, -8), V(6, -6), V(10, -1), V(12, 0));

            var points = Prefab(BgPath + "01. ConstructPoint/ConstructPoint_Default");
            // Flat x, z pairs: 16 numbers make 8 points, named ConstructPoint_0 to
            // ConstructPoint_7. For example, i = 2 gives ConstructPoint_1 at (-8, 0, 0).
            float[] xz = { -10, 6.5f, -8, 0, -3, -1.5f, 1, -6, 5, -1.5f, 9, -5.5f, -10, -5.5f, 7, 3 };
            for (int i = 0; i < xz.Length; i += 2)
            {
                var p = Child("ConstructPoint_" + i / 2, points, V(xz[i], xz[i + 1]));
                p.AddComponent<FtConstructPoint>();
                // A 0.2-high box centred 0.1 up, so its bottom rests on the ground at y = 0.
                Box(p, new Vector3(0, 0.1f, 0), new Vector3(1.6f, 0.2f, 1.6f));
                // A looping particle system with a 1-second duration on the point's EmptyEffect
                // child.
                Particles(Child("EmptyEffect", p, Vector3.zero), 1, true);
            }

            var castle = Prefab(BgPath + "03. Destination/Castle");
            castle.AddComponent<FtDestination>();
            Box(castle, Centre, new Vector3(2, 1, 2));
        }

        static void Path(GameObject prefab, params Vector3[] points)
        {
            // The name uses the prefab's child count before this child is added. Path_Single gets
            // Path_0, and Path_Double gets Path_0 and then Path_1.
            var g = Child("Path_" + prefab.transform.childCount, prefab, Vector3.zero);
            g.AddComponent<FtGamePath>();
            var line = g.AddComponent<LineRenderer>();
            line.positionCount = points.Length;
            for (int i = 0; i < points.Length; i++)
                line.SetPosition(i, points[i]);
        }

        // 타워와 몬스터 (애니메이션 이벤트가 OnAttack / OnSkill 을 부른다)
        static void Actors()
        {
            foreach (var t in new[] { typeof(FtDefender_Default), typeof(FtDefender_Electric), typeof(FtDefender_Ice),
                typeof(FtDefender_Poison), typeof(FtDefender_Petrification), typeof(FtDefender_Multi) })
            {
                // Removes the class prefix. For example, FtDefender_Ice becomes "Ice", which gives
                // the prefab "Tower_Ice" and the sprites "Icon_Ice" and "Icon_Ice_Hover".
                string type = t.Name.Substring("FtDefender_".Length);
                var g = Actor("01. Actor_Defender/Tower_" + type, t);
                // Every tower carries a RootBone_HUD child 1.5 units above its root.
                Child("RootBone_HUD", g, new Vector3(0, 1.5f, 0));
                Sprite("Icon_" + type);
                Sprite("Icon_" + type + "_Hover");
            }

            Monster("Monster_Slime", typeof(FtAttacker));
            Monster("Monster_Phantom", typeof(FtAttacker_BossSummon));
            Monster("Boss_RandomChange", typeof(FtAttacker_BossRandomChange));
            Monster("Boss_RandomDelete", typeof(FtAttacker_BossRandomDelete));
            Monster("Boss_Sturn", typeof(FtAttacker_BossSturn));
            Monster("Boss_Final", typeof(FtAttacker_BossFinal));
        }

        static GameObject Actor(string path, Type type)
        {
            var g = Prefab(path);
            g.AddComponent(type);
            Box(g, Centre, Vector3.one);
            var a = g.AddComponent<Animator>();
            // Only defender types get AttackStop and a looping Attack state here. Attacker states
            // are added afterwards by Monster, on the Animator this method returns.
            if (typeof(FtDefender).IsAssignableFrom(type))
            {
                a.AddState("AttackStop", "Idle", 1, true, null);
                a.AddState("Attack", "Attack", 1, true, null, (0.5f, "OnAttack"));
            }
            return g;
        }

        // FtAttacker reads the clip names: ActionStart (entry, once), Move, Attack, Die; Skill is for bosses.
        // MoveStop enters no state: it is set every frame while a boss casts.
        static void Monster(string name, Type type)
        {
            // Monster builds on Actor: the prefab, the component, the collider and the Animator
            // come from there, and the five attacker states are added to that Animator.
            var a = Actor("02. Actor_Attacker/" + name, type).GetComponent<Animator>();
            a.AddState("ActionStart", "ActionStart", 0.5f, false, null);
            a.AddState("Move", "Move", 1, true, null);
            a.AddState("Attack", "Attack", 1, false, null, (0.5f, "OnAttack"));
            a.AddState("Die", "Die", 0.5f, false, "Die");
            a.AddState("Skill", "Skill", 1, false, null, (0.5f, "OnSkill"));
        }

        // 발사체와 이펙트
        static void Effects()
        {
            // Sphere radius per bullet: 0.3 for both tower shots and 0.5 for the monster shot.
            Bullet<FtBullet_Default>("Bullet_Tower", 0.3f);
            Bullet<FtBullet_Electric>("Bullet_Electric", 0.3f);
            Bullet<FtBullet_AttackerDefault>("Bullet_Monster", 0.5f);
            Effect<FtSubEffect>("Effect_Hit", 0.3f);
            // Skill_ChangeTower gets no particle system. Both of its sub-effect names point at the
            // Effect_Hit prefab registered just above.
            var change = Prefab(FxPath + "Skill_ChangeTower").AddComponent<FtBullet_BossChangeTower>();
            change.SubEffect.TargetPointEffectName = change.SubEffect.TargetChangeEffectName = "Effect_Hit";
            Effect<FtBullet_BossDeleteTower>("Skill_DeleteTower", 1.5f);
            Effect<FtBullet_BossDeleteTowerHit>("Skill_DeleteTowerHit", 1.2f);
            Prefab(FxPath + "Skill_SummonMonster").AddComponent<FtBullet_BossSummonMonster>();
            Effect<FtBullet_BossSummonMonsterSub>("Skill_SummonMonsterSub", 0.5f);
        }

        /// <summary>
        /// A bullet is a prefab with its script and a sphere collider only, with no particles.
        /// </summary>
        static void Bullet<T>(string name, float radius) where T : FtBulletBase
        {
            var g = Prefab(FxPath + name);
            g.AddComponent<T>();
            g.AddComponent<SphereCollider>().radius = radius;
        }

        // A non-looping particle system that plays on awake and stops after `seconds`.
        static void Effect<T>(string name, float seconds) where T : Component
        {
            var g = Prefab(FxPath + name);
            g.AddComponent<T>();
            Particles(g, seconds, false);
        }

        // HUD 프리팹 (FtHudManager, FtWindow_Rank 가 씬에서 받는다)
        static void Hud()
        {
            var hp = UiPrefab("HealthBar", new Vector2(50, 6));
            // Both bars have the same 50x6 size. Bar_Smooth is added first, so the later sibling
            // Bar_Direct draws on top of it.
            var bar = hp.gameObject.AddComponent<FtHealthBar>().Setting;
            bar.Rt = hp;
            bar.Bar_Smooth = Img("Bar_Smooth", hp, new Vector2(50, 6), Color.yellow);
            bar.Bar_Direct = Img("Bar_Direct", hp, new Vector2(50, 6), Color.red);
            bar.HpText = Txt("HpText", hp);

            var nf = UiPrefab("NoticeFont", new Vector2(200, 50));
            var font = nf.gameObject.AddComponent<FtNoticeFont>().Setting;
            font.MyRt = nf;
            // The CanvasGroup is on the font's root object. Text_Shadow is created before
            // TextFont, so TextFont draws above it.
            font.CanvasGr = nf.gameObject.AddComponent<CanvasGroup>();
            font.Text_Shadow = Txt("Text_Shadow", nf);
            font.TextFont = Txt("TextFont", nf);

            var ri = UiPrefab("LstItem_Rank", new Vector2(800, 60));
            var item = ri.gameObject.AddComponent<FtLstItem_Rank>();
            item.Rank = Txt("Rank", ri);
            item.Info = Txt("Info", ri);
            item.Score = Txt("Score", ri);
            // The three trophies are stored as GameObjects, so each can be shown or hidden as a
            // whole.
            item.GoldTrophy = Img("GoldTrophy", ri, new Vector2(50, 50), Color.yellow).gameObject;
            item.SilverTrophy = Img("SilverTrophy", ri, new Vector2(50, 50), Color.white).gameObject;
            item.BronzTrophy = Img("BronzTrophy", ri, new Vector2(50, 50), Color.red).gameObject;
        }

        static RectTransform UiPrefab(string name, Vector2 size)
        {
            // The prefab root is turned into a UI element by adding a RectTransform to it.
            var rt = Prefab(UiPath + name).AddComponent<RectTransform>();
            rt.sizeDelta = size;
            return rt;
        }

        static Image Img(string name, Transform parent, Vector2 size, Color color)
        {
            var g = Child(name, parent.gameObject, Vector3.zero);
            g.AddComponent<RectTransform>().sizeDelta = size;
            var img = g.AddComponent<Image>();
            img.color = color;
            return img;
        }

        static Text Txt(string name, Transform parent)
        {
            var g = Child(name, parent.gameObject, Vector3.zero);
            g.AddComponent<RectTransform>();
            return g.AddComponent<Text>();
        }

        // 공용 도우미
        static GameObject Prefab(string path)
        {
            // The engine asset takes the last path segment as its name, so "05. UI/HealthBar"
            // becomes "HealthBar". A path with no '/' gives LastIndexOf -1, then 0, which keeps
            // the whole string.
            var g = Engine.CreatePrefab(path.Substring(path.LastIndexOf('/') + 1));
            Resources.Register(path, g);
            return g;
        }

        // Parented first, so components added later never wake inside a prefab.
        static GameObject Child(string name, GameObject parent, Vector3 localPos)
        {
            var g = new GameObject(name);
            // Passing false to SetParent keeps the local values, so localPosition on the next line
            // is measured from the parent.
            g.transform.SetParent(parent.transform, false);
            g.transform.localPosition = localPos;
            return g;
        }

        static void Box(GameObject g, Vector3 center, Vector3 size)
        {
            var box = g.AddComponent<BoxCollider>();
            box.center = center;
            box.size = size;
        }

        static void Particles(GameObject g, float seconds, bool loop)
        {
            var main = g.AddComponent<ParticleSystem>().main;
            main.duration = seconds;
            main.loop = loop;
        }

        /// <summary>
        /// The sprite's name is its last segment. "HelpImage/HelpImage_3" is stored under "04.
        /// Sprite/HelpImage/HelpImage_3" with the name "HelpImage_3".
        /// </summary>
        static void Sprite(string path)
            => Resources.Register(SpritePath + path, new Sprite { name = path.Substring(path.LastIndexOf('/') + 1) });

        /// <summary>
        /// Maps a 2D map coordinate onto the ground plane: x stays x, the second value becomes z,
        /// and y is 0.
        /// </summary>
        static Vector3 V(float x, float z) => new Vector3(x, 0, z);
    }
}
