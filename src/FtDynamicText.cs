/*
 * Animates a UI Text's displayed number, color and font size, advancing each effect only when an
 * outside caller runs UpdateText once per frame. The Set methods arm an effect by zeroing its
 * timer and raising its IsUpdate flag. The matching private update method then adds
 * Time.deltaTime, eases between the endpoints with JUtil, writes to TargetText and lowers the flag
 * when it is done. The score counts over 0.5 s, while color and size go out and back in two 0.08 s
 * halves. FirstReset fills TargetText from the same GameObject when it is unassigned, and most
 * public methods write to TargetText.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.DreamTower
{
	public class FtDynamicText : MonoBehaviour
	{
		[System.Serializable]
		public class NDynamicValue
		{
			private float _maxTime = 0.5f;
			public float Timer;
			/// <summary>
			/// Keeps growing as Timer passes _maxTime, so the update methods compare it against 1
			/// to detect the end.
			/// </summary>
			public float TimeRate                   // 0.0 ~ 1.0
			{
				get { return Timer / _maxTime; }
			}
			public eEaseCurveType curveType = eEaseCurveType.EaseInOutCirc;
			public bool CompleteAnimation = false;	// 완전 종료

			public float CurScore = 0.0f;   // 현재 스코어
			public int StartScore = 0;          // 스코어 시작값
			public int ResultScore = 0;         // 최종 결과 스코어
		}
		[System.Serializable]
		public class NDinamicColor
		{
			public float Timer;
			public float TimeRate                   // 0.0 ~ 1.0
			{
				get { return Timer / _maxTime; }
			}
			private float _maxTime = 0.08f;
			public eEaseCurveType curveType = eEaseCurveType.EaseInOutCirc;
			public bool IsUp = true;                // 위로
			public Color CurrentColor = Color.white;
			public Color DefaultColor = Color.white;
			public Color MovementColor = Color.yellow;
		}
		[System.Serializable]
		public class NDinamicSize
		{
			public float Timer;
			public float TimeRate                   // 0.0 ~ 1.0
			{
				get { return Timer / _maxTime; }
			}
			private float _maxTime = 0.08f;
			public eEaseCurveType curveType = eEaseCurveType.EaseInOutCirc;
			public bool IsUp = true;                // 위로

			public int DefaultFontSize;
			public int MaxFontSize;
			public float CurSize = 0.0f;
		}

		/// <summary>
		/// This is the key this text is registered under in FtDynamicTextManager, and a text left
		/// at Max is never ticked there.
		/// </summary>
		public eDynamicText MyType = eDynamicText.Max;
		public NDynamicValue DValue = new NDynamicValue();
		public NDinamicColor DColor = new NDinamicColor();
		public NDinamicSize DSize = new NDinamicSize();

		public Text TargetText;

		public bool IsUpdateScore = false;
		public bool IsUpdateSize = false;
		public bool IsUpdateColor = false;


		/// <summary>
		/// Returns the target score, not the value currently shown mid-count.
		/// </summary>
		public int ResultValue
		{
			get { return DValue.ResultScore; }
		}


		public void UpdateText()
		{
			updateScore();
			updateColor();
			updateSize();
		}

		private void updateScore()
		{
			if (!IsUpdateScore)
				return;
			DValue.Timer += Time.deltaTime;


			int delta = DValue.ResultScore - DValue.StartScore;

			// Example: StartScore 100, ResultScore 200 and a curve value of 0.5 at this rate give
			// CurScore 150. The finish branch runs only once the rate passes 1.
			if (DValue.TimeRate <= 1.0f)
			{
				DValue.CurScore = DValue.StartScore + JUtil.GetEaseCurveValue(DValue.curveType, DValue.TimeRate) * delta;
			}
			else
			{
				DValue.CurScore = DValue.ResultScore;   // 마무리 스코어 삽입
				DValue.StartScore = DValue.ResultScore;
				IsUpdateScore = false;      // 업데이트 스코어 종료


				if (DValue.CompleteAnimation)               // 최종 완료까지 되었다면, 마무리 작업
				{
					DValue.CompleteAnimation = false;
					// UpdateText calls updateColor and updateSize right after this method, so the
					// flash and the pulse begin advancing in this same frame.
					SetDynamicColor(new Color(255, 214, 57, 255) / 255.0f);

					SetDynamicSize();
				}
			}

			TargetText.text = string.Format("{0}", (int)DValue.CurScore);
		}
		private void updateColor()
		{
			if (!IsUpdateColor)
				return;
			// 색상값 적용	

			DColor.Timer += Time.deltaTime;


			Color delta = DColor.MovementColor - DColor.DefaultColor;

			if (DColor.IsUp)
			{
				DColor.CurrentColor = DColor.DefaultColor + JUtil.GetEaseCurveValue(DColor.curveType, DColor.TimeRate) * delta;
				if (1.0f <= DColor.TimeRate)
				{
					DColor.IsUp = false;
					DColor.Timer = 0.0f;
				}
			}
			else
			{
				// Falls back from MovementColor to DefaultColor over another 0.08 s, then ends.
				DColor.CurrentColor = DColor.MovementColor - JUtil.GetEaseCurveValue(DColor.curveType, DColor.TimeRate) * delta;
				if (1.0f <= DColor.TimeRate)
				{
					DColor.CurrentColor = DColor.DefaultColor;
					IsUpdateColor = false;      // 색상은 여기서 종료
				}
			}

			TargetText.color = DColor.CurrentColor;
		}
		private void updateSize()
		{
			if (!IsUpdateSize)
				return;
			// 사이즈 적용	

			DSize.Timer += Time.deltaTime;


			int delta = DSize.MaxFontSize - DSize.DefaultFontSize;
			if (DSize.IsUp)
			{
				DSize.CurSize = DSize.DefaultFontSize + JUtil.GetEaseCurveValue(DSize.curveType, DSize.TimeRate) * delta;
				if (1.0f <= DSize.TimeRate)
				{
					DSize.IsUp = false;
					DSize.Timer = 0.0f;
				}
			}
			else
			{
				// Example: DefaultFontSize 30, MaxFontSize 40 and a curve value of 0.25 give 37.5,
				// which is shown as 37 after the int cast below.
				DSize.CurSize = DSize.DefaultFontSize + (1.0f - JUtil.GetEaseCurveValue(DSize.curveType, DSize.TimeRate)) * delta;
				if (1.0f <= DSize.TimeRate)
				{
					DSize.CurSize = DSize.DefaultFontSize;
					IsUpdateSize = false;       // 사이즈가 없으면 여기서 종료
				}
			}

			TargetText.fontSize = (int)DSize.CurSize;
		}


		/// <summary>
		/// Call this before any other public method when TargetText is not set in the inspector.
		/// </summary>
		public void FirstReset(int score = 0)
		{
			if (null == TargetText)
			{
				TargetText = gameObject.GetComponent<Text>();
			}

			// 1. 값
			ResetDynamicValue(score);

			// 2. 색
			ResetDynamicColor();

			// 3. 사이즈
			ResetDynamicSize();

		}

		public void ResetDynamicValue(int score = 0)
		{
			// 1. 값
			DValue.Timer = 0.0f;
			DValue.CurScore = score;
			// Equal start and result values with the flag off leave no count pending. A later
			// SetDynamicValue counts from CurScore, which is this score.
			DValue.StartScore = (int)DValue.CurScore;
			DValue.ResultScore = (int)DValue.CurScore;
			TargetText.text = score.ToString();
			IsUpdateScore = false;
		}
		public void SetDirectValue(int score)
		{
			// 1. 값
			DValue.Timer = 0.0f;
			DValue.CurScore = score;
			DValue.StartScore = (int)DValue.CurScore;
			DValue.ResultScore = (int)DValue.CurScore;
			TargetText.text = score.ToString();
			IsUpdateScore = false;
		}
		public void SetDynamicValue(int score, bool completeAnimation = false)
		{
			// 1. 값
			DValue.Timer = 0.0f;
			DValue.ResultScore = score;
			// Starting from the shown CurScore lets a new target set mid-count continue from the
			// current number instead of jumping back.
			DValue.StartScore = (int)DValue.CurScore;
			IsUpdateScore = true;
			DValue.CompleteAnimation = completeAnimation;
		}
		public void ResetDynamicColor()
		{
			// 2. 색
			IsUpdateColor = false;
			DColor.Timer = 0.0f;
			// Later flashes return to this white, since DefaultColor is the end color of the fall
			// phase.
			DColor.DefaultColor = Color.white;
			TargetText.color = DColor.DefaultColor;
		}
		public void SetDynamicColor(Color color)
		{
			IsUpdateColor = true;                       // IsUpdateColor가 false라면 색을 변경하고 싶어도 여기서 불가능하므로, true로 변경
			DColor.Timer = 0.0f;
			DColor.IsUp = true;
			// The text snaps to DefaultColor so that a flash restarted mid-fall begins from the
			// resting color.
			TargetText.color = DColor.DefaultColor;
			DColor.CurrentColor = TargetText.color;
			DColor.MovementColor = color;
		}
		public void ResetDynamicSize()
		{
			// 3. 사이즈
			IsUpdateSize = false;
			DSize.Timer = 0.0f;
			TargetText.fontSize = DSize.DefaultFontSize;
		}
		public void SetDynamicSize()
		{
			IsUpdateSize = true;
			DSize.Timer = 0.0f;
			DSize.IsUp = true;
			// DefaultFontSize and MaxFontSize are not set here; they keep whatever values DSize
			// already holds.
			TargetText.fontSize = DSize.DefaultFontSize;
		}
	}
}
