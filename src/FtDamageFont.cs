/*
 * Animates a text label that rises, fades and changes scale above an actor, then destroys itself.
 * Init places it at the actor's projected screen position and records that anchored position as
 * the start. Update then derives position, alpha and scale each frame from CurTime / LifeTime.
 */
using System;
using UnityEngine;
using TMPro;

namespace Zensator.DreamTower
{
    public class FtDamageFont : MonoBehaviour
    {
        [Serializable]
        public class NSetting
        {
            public RectTransform ParentRt;
            public TextMeshProUGUI TextMeshs;
            public TextMeshProUGUI TextMeshs_OutLine;
            public CanvasGroup CanvasGr;
            public RectTransform MyRt;
        }

        [Serializable]
        public class NData
        {
            public Vector2 Ori_AchorPos;
            public Vector2 MaxHeight = new Vector2(0f, 60f);
            public int FontSize = 30;
            public float LifeTime = 0.5f; // 비활성화 될 때까지 시간
            public float CurTime;
        }

        public NSetting Setting = new NSetting();
        public NData Data = new NData();

        private void Update()
        {
            // CurTime is checked before it is advanced, so every drawn frame has curveTime no
            // greater than 1.
            if (Data.CurTime > Data.LifeTime)
            {
                Destroy(this.gameObject);
                return;
            }

            float curveTime = (Data.CurTime / Data.LifeTime);
            float upCurveValue = JUtil.GetEaseCurveValue(eEaseCurveType.EaseOutCirc, curveTime, 1f, 0f);
            float alphaCurveInverseValue = JUtil.GetEaseCurveInverseValue(eEaseCurveType.EaseInOutCirc, curveTime, 1f, 0f);
            float scaleCurveInverseValue = JUtil.GetEaseCurveInverseValue(eEaseCurveType.EaseInOutElastic, curveTime, 1f, 0f);

            // MaxHeight is in anchored units. For example, the default (0, 60) with upCurveValue
            // 0.5 puts the label 30 units above its start.
            Setting.MyRt.anchoredPosition = Data.Ori_AchorPos + (upCurveValue * Data.MaxHeight);
            Setting.CanvasGr.alpha = alphaCurveInverseValue;
            Setting.MyRt.localScale = Vector3.one * scaleCurveInverseValue;

            Data.CurTime += Time.deltaTime;
        }

        public void Init(RectTransform parentRt, FtActor target, string text, float lifeTime = 0.5f, int fontSize = 30)
        {
            // Both text objects get the same string and size, so the outline copy matches the main
            // text.
            Data.FontSize = fontSize;
            Data.LifeTime = lifeTime;

            Setting.TextMeshs.gameObject.SetActive(true);
            Setting.TextMeshs_OutLine.gameObject.SetActive(true);

            Setting.TextMeshs.text = text;
            Setting.TextMeshs_OutLine.text = text;

            Setting.TextMeshs.fontSize = Data.FontSize;
            Setting.TextMeshs_OutLine.fontSize = Data.FontSize;

            Setting.ParentRt = parentRt;
            // The label is reparented before it is positioned, so the anchoredPosition read at the
            // end is relative to the new parent.
            Setting.MyRt.SetParent(Setting.ParentRt);

            Vector3 offset = target.HudSetting.DamageFontOffset;

            RectTransform canvasRt = FtHudManager.Instance.MainCanvas.GetComponent<RectTransform>();
            Vector3 worldPoint;
            // The offset is added after projection, so it is in screen pixels. FtHealthBar instead
            // adds its offset in world space.
            Vector3 screenPoint = FtHudManager.Instance.MainCamera.WorldToScreenPoint(target.Position) + offset;

            RectTransformUtility.ScreenPointToWorldPointInRectangle(canvasRt, screenPoint,
                                       FtHudManager.Instance.MainCamera,
                                       out worldPoint);

            Setting.MyRt.position = worldPoint;

            Data.Ori_AchorPos = Setting.MyRt.anchoredPosition;
        }
    }
}
