/*
 * Keeps a health bar and hit-point label over an actor. Init binds the bar to the actor, registers
 * it on the actor's HudSetting and places it at the actor's projected position. Update then
 * repositions it each frame, refreshes the text and advances the trailing bar. SetHp snaps the
 * direct bar to the new ratio and starts the smooth bar easing after it. The object destroys
 * itself once the actor is missing or not alive.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.DreamTower
{
    public class FtHealthBar : MonoBehaviour
    {
        [Serializable]
        public class NSetting
        {
            public RectTransform Parent;
            public Image Bar_Direct;
            public Image Bar_Smooth;
            public Text HpText;
            public RectTransform Rt;
        }

        [Serializable]
        public class NData
        {
            public FtActor TargetActor;
            /// <summary>
            /// Init replaces this with the root Rt's sizeDelta, and SetHp uses its x as the
            /// full-health width of the direct bar.
            /// </summary>
            public Vector2 OriginalSize = new Vector2(50f, 5f);
            public Vector3 OffsetPos = Vector3.zero;
            public int MaxHp;

            /// <summary>
            /// Starting above MaxSmoothTime keeps updateSmoothHpBar idle until SetHp resets the
            /// timer to 0.
            /// </summary>
            public float SmoothTimer = 1f;
            public float MaxSmoothTime = 0.5f;
            public float SmoothDelta;
            public Vector2 SmoothStartSize;
        }

        public NSetting Setting = new NSetting();
        public NData Data = new NData();

        public void Update()
        {
            // This runs first so the code below never reads a missing or dead actor.
            if(Data.TargetActor == null ||
                (Data.TargetActor != null && Data.TargetActor.IsLive == false))
            {
                Destroy(this.gameObject);
                return;
            }

            updatePosition();

            Setting.HpText.text = Data.TargetActor.Hp.ToString();

            updateSmoothHpBar();
        }

        public void Init(FtActor target, RectTransform parent)
        {
            Setting.Parent = parent;

            // A world-space offset, added to the actor's position before projection.
            Data.OffsetPos = target.HudSetting.HealthBarOffset;
            Data.TargetActor = target;

            Setting.Rt.SetParent(Setting.Parent);

            Setting.HpText.text = Data.TargetActor.Hp.ToString();
            Data.MaxHp = (int)Data.TargetActor.MaxHp;

            target.HudSetting.HealthBar = this;
            Data.OriginalSize = Setting.Rt.sizeDelta;

            RectTransform canvasRt = FtHudManager.Instance.MainCanvas.GetComponent<RectTransform>();
            Vector3 worldPoint;
            Vector3 screenPoint = FtHudManager.Instance.MainCamera.WorldToScreenPoint(Data.TargetActor.Position + Data.OffsetPos);

            RectTransformUtility.ScreenPointToWorldPointInRectangle(canvasRt, screenPoint, 
                                       FtHudManager.Instance.MainCamera,
                                       out worldPoint);

            Setting.Rt.position = worldPoint;
        }

        private void updatePosition()
        {
            // screenPoint to canvas pos
            Vector3 worldPoint;
            Vector3 screenPoint = FtHudManager.Instance.MainCamera.WorldToScreenPoint(Data.TargetActor.Position + Data.OffsetPos);

            RectTransformUtility.ScreenPointToWorldPointInRectangle(FtHudManager.Instance.MainCanvas.GetComponent<RectTransform>(), screenPoint, 
                                       FtHudManager.Instance.MainCamera,
                                       out worldPoint);

            Setting.Rt.position = worldPoint;
        }

        public void SetHp()
        {
            RectTransform barDirect = Setting.Bar_Direct.GetComponent<RectTransform>();

            Vector2 sizeDelta = barDirect.rect.size;
            // The height comes from the current rect. Only the width is recomputed, as
            // OriginalSize.x scaled by Hp / MaxHp.
            sizeDelta.x = (Data.TargetActor.Hp / Data.MaxHp) * Data.OriginalSize.x;

            barDirect.sizeDelta = sizeDelta;

            Data.SmoothTimer = 0f;

            RectTransform barDirect2 = Setting.Bar_Direct.GetComponent<RectTransform>();
            RectTransform barSmooth = Setting.Bar_Smooth.GetComponent<RectTransform>();
            // This is how far the smooth bar must shrink, measured from its current width. For
            // example, smooth 50 and direct 30 give 20, and a new hit restarts the ease from
            // wherever the smooth bar is.
            Data.SmoothDelta = barSmooth.sizeDelta.x - barDirect2.sizeDelta.x;
            Data.SmoothStartSize = barSmooth.sizeDelta;
        }

        private void updateSmoothHpBar()
        {
            if (Data.SmoothTimer > Data.MaxSmoothTime)
            {
                return;
            }

            // The timer advances before sampling, so the last frame can use a normalized time
            // slightly above 1 before the check above stops updates.
            Data.SmoothTimer += Time.deltaTime;
            float SmoothTimerNor = (Data.SmoothTimer / Data.MaxSmoothTime);
            RectTransform barSmooth = Setting.Bar_Smooth.GetComponent<RectTransform>();

            float smoothDeltaVal = Data.SmoothDelta * JUtil.GetEaseCurveValue(eEaseCurveType.EaseInOutCubic, SmoothTimerNor, 1f, 0f);
            // For example, a start width of 50, a delta of 20 and an eased value of 0.5 give a
            // width of 40.
            barSmooth.sizeDelta = Data.SmoothStartSize - new Vector2(smoothDeltaVal, 0f);
        }
        
    }
}
