/*
 * Draws a defender's attack-range indicator from three child objects, FullRange, OutLine and
 * Circle, scaled by the defender's AttackRange. Awake finds the children and hides everything.
 * Init with a defender shows and places the indicator. Update then runs a grow phase over
 * FirstAnimationTime, followed by an endless Circle pulse over ActiveAnimationTime. Each frame it
 * also tints Circle and OutLine with the in-target colors when any attacker stands within range,
 * and with the out-target colors otherwise. Disabling clears Defender, which stops all per-frame
 * work until the next Init.
 */
using UnityEngine;

namespace Zensator.DreamTower
{
	public class FtTowerInteraction : MonoBehaviour
	{
		public FtDefender Defender = null;

		public float FirstAnimationTime = 0.2f;
		public float ActiveAnimationTime = 1.0f;


		public GameObject FullRange = null;
		public GameObject OutLine = null;
		public GameObject Circle = null;
		/// <summary>
		/// Only the rgb of these colors is applied, because updateColor keeps each sprite's current
		/// alpha.
		/// </summary>
		[ColorUsage(true, true)] public Color OutTargetColor_Frame = new Color(112.0f, 128.0f, 246.0f, 255.0f) / 255.0f;
		[ColorUsage(true, true)] public Color OutTargetColor_Circle = new Color(0, 128, 255.0f, 255.0f) / 255.0f;
		[ColorUsage(true, true)] public Color InTargetColor_Frame = new Color(255, 151, 112, 255) / 255.0f;
		[ColorUsage(true, true)] public Color InTargetColor_Circle = new Color(255, 20, 0, 255) / 255.0f;


		/// <summary>
		/// Copied from the defender's AttackRange at Init and multiplied into every eased scale.
		/// </summary>
		public float RangeScale;

		bool _updateFirstAnimation = false;
		bool _updateActiveAnimation = false;
		bool _updateActiveUp = false;
		bool _updateActiveDown = false;
		/// <summary>
		/// Counts up during the grow phase, then is set to ActiveAnimationTime so the pulse starts
		/// shrinking from full size.
		/// </summary>
		public float CurAnimationTime = 0.0f;


		private void Awake()
		{
			Defender = null;
			// The lookup runs before the children are switched off, because
			// GetComponentsInChildren without true skips inactive objects.
			setPrefabs();

			FullRange.SetActive(false);
			OutLine.SetActive(false);
			Circle.SetActive(false);

			_updateFirstAnimation = false;
			_updateActiveAnimation = false;

			gameObject.SetActive(false);
		}

		private void OnDisable()
		{
			Defender = null;
			_updateFirstAnimation = false;
			_updateActiveAnimation = false;
			FullRange.transform.localScale = Vector3.zero;
		}

		// Update is called once per frame
		void Update()
		{
			if (Defender == null)
				return;

			updateFirstAnimation();
			updateActiveAnimation();
			updateColor();
		}


		public void Init(FtDefender defender)
		{
			// defender가 입력으로 없다면 모두 끈다.
			if (null == defender)
			{
				// Hides the three children but leaves Defender and the GameObject's active state
				// as they were.
				FullRange.SetActive(false);
				OutLine.SetActive(false);
				Circle.SetActive(false);
				return;
			}
            gameObject.SetActive(true);

            Defender = defender;
			RangeScale = defender.DataInfo_Defender.AttackRange;

			_updateActiveUp = false;
			_updateActiveDown = false;

			FullRange.SetActive(true);
			OutLine.SetActive(true);
			Circle.SetActive(true);

			_updateFirstAnimation = true;
			_updateActiveAnimation = false;
			CurAnimationTime = 0.0f;

			// The indicator is placed at the defender once and does not follow it afterwards.
			transform.position = Defender.transform.position;
			FullRange.transform.localScale = Vector3.zero;
			Circle.transform.localScale = Vector3.zero;
			OutLine.transform.localScale = Vector3.zero;

			Circle.GetComponentInChildren<SpriteRenderer>(true).color = InTargetColor_Circle;
			OutLine.GetComponentInChildren<SpriteRenderer>(true).color = InTargetColor_Frame;
		}

		public void setPrefabs()
		{
			foreach (Transform child in GetComponentsInChildren<Transform>())
			{
				// Stops once all three are found. Until then, a child with a matching name
				// replaces the field even if it was already set.
				if (null != FullRange && null != Circle && null != OutLine)
					return;

				if (child.name == "FullRange")
				{
					FullRange = child.gameObject;
				}
				else if (child.name == "OutLine")
				{
					OutLine = child.gameObject;
				}
				else if (child.name == "Circle")
				{
					Circle = child.gameObject;
				}
			}
		}


		private void updateFirstAnimation()
		{
			if (!_updateFirstAnimation)
				return;

			CurAnimationTime += Time.deltaTime;
			float rate = CurAnimationTime / FirstAnimationTime;
			if (rate >= 1.0f)
			{
				rate = 1.0f;
				_updateFirstAnimation = false;
				_updateActiveAnimation = true;
				FullRange.transform.localScale = Vector3.one;
				Circle.transform.localScale = Vector3.one;
				OutLine.transform.localScale = Vector3.one;
				CurAnimationTime = ActiveAnimationTime;
				_updateActiveDown = true;
				_updateActiveUp = false;
			}
			// Example: FirstAnimationTime 0.2 and 0.1 s elapsed give rate 0.5, and the scale is
			// the curve value at 0.5 times RangeScale. On the last frame this recomputes with rate
			// 1, replacing the Vector3.one set above.
			var scale = JUtil.GetEaseCurveValue(eEaseCurveType.EaseInOutQuart, rate) * RangeScale;
			FullRange.transform.localScale = new Vector3(scale, scale, scale);
			Circle.transform.localScale = new Vector3(scale, scale, scale);
			OutLine.transform.localScale = new Vector3(scale, scale, scale);
		}

		private void updateActiveAnimation()
		{
			if (!_updateActiveAnimation)
				return;

			float rate = 0.0f;
			// The Circle shrinks as rate falls from 1 to 0 over ActiveAnimationTime, then grows
			// back, and repeats. FullRange and OutLine keep the scale left by the grow phase.
			if (_updateActiveDown)
			{
				CurAnimationTime -= Time.deltaTime;
				rate = CurAnimationTime / ActiveAnimationTime;
				if (rate <= 0.0f)
				{
					rate = 0.0f;
					CurAnimationTime = 0.0f;
					_updateActiveDown = false;
					_updateActiveUp = true;
				}
			}
			else if (_updateActiveUp)
			{
				CurAnimationTime += Time.deltaTime;
				rate = CurAnimationTime / ActiveAnimationTime;
				if (rate >= 1.0f)
				{
					rate = 1.0f;
					CurAnimationTime = ActiveAnimationTime;
					_updateActiveDown = true;
					_updateActiveUp = false;
				}
			}

			SpriteRenderer sprite = Circle.GetComponentInChildren<SpriteRenderer>(true);
			var scale = JUtil.GetEaseCurveValue(eEaseCurveType.EaseInOutSine, rate) * RangeScale;
			Circle.transform.localScale = new Vector3(scale, scale, scale);


			Color color = sprite.color;
			// Alpha runs inverse to size with a 0.1 floor: rate 0.25 gives 0.75, and rate 0.95
			// gives 0.1 instead of 0.05.
			color.a = 1.0f - rate;
			if (color.a < 0.1f) color.a = 0.1f;
			sprite.color = color;
		}

		private void updateColor()
		{
			bool findTarget = false;
			// Uses the current AttackRange, not RangeScale, and stops at the first attacker found
			// within it.
			float range = Defender.DataInfo_Defender.AttackRange;
			foreach (FtAttacker attacker in FtScene_InGame.Instance.StageActor.Attackers)
			{
				if (Vector3.Distance(attacker.Position, Defender.Position) <= range)
				{
					findTarget = true;
					break;
				}
			}

			SpriteRenderer sprite_circle = Circle.GetComponentInChildren<SpriteRenderer>(true);
			SpriteRenderer sprite_outline = OutLine.GetComponentInChildren<SpriteRenderer>(true);

			if (findTarget)
			{
				sprite_circle.color = new Color(InTargetColor_Circle.r, InTargetColor_Circle.g, InTargetColor_Circle.b, sprite_circle.color.a);
				sprite_outline.color = new Color(InTargetColor_Frame.r, InTargetColor_Frame.g, InTargetColor_Frame.b, sprite_outline.color.a);
			}
			else
			{
				sprite_circle.color = new Color(OutTargetColor_Circle.r, OutTargetColor_Circle.g, OutTargetColor_Circle.b, sprite_circle.color.a);
				sprite_outline.color = new Color(OutTargetColor_Frame.r, OutTargetColor_Frame.g, OutTargetColor_Frame.b, sprite_outline.color.a);
			}
		}
	}
}
