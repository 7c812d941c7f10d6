/*
 * Loading window that registers itself as the static Instance in Awake and resets its slider and
 * percentage label each time it is enabled.
 */
using Zensator;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Zensator
{
    public class JWindow_Loading : JWindow_base
    {
        public static JWindow_Loading Instance = null;

        public Slider LoadingSlider = null;
        public Text LoadingPercent = null;

        public override void Awake()
        {
            base.Awake();
            Instance = this;
        }

        public override void OnEnable()
        {
            LoadingSlider.value = 0.0f;
            LoadingPercent.text = "0 %";
        }

        public void SetProgress(float progress)
        {
            LoadingSlider.value = progress;
            // Progress is a fraction from 0 to 1: 0.456 shows as 46 %.
            LoadingPercent.text = string.Format("{0:0} %", progress*100f);
        }
    }
}
