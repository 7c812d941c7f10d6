/*
 * Each instance is a floating HUD label set up by one Init overload, which picks a type, text,
 * color and size. Init projects a world point through FtHudManager's MainCamera onto MainCanvas
 * and records the resulting anchored position. Update then dispatches on Setting.FonType. The
 * timed types rise by MaxHeight, fade through the CanvasGroup and scale on eased curves until
 * CurTime exceeds LifeTime, then destroy their own GameObject. The TowerLevel type instead follows
 * its Target every frame and is destroyed once Target is null. Text and Text_Shadow carry the same
 * string and size.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.DreamTower
{
	public class FtNoticeFont : MonoBehaviour
	{

		/// <summary>
		/// Update dispatches on Gold through Notice_Korea. None and Max match no case, so the
		/// object stays still and alive.
		/// </summary>
		public enum eNoticeFontType : int
		{
			None = 0,
			Gold = 1,
			Score = 2,
			TowerLevel = 3,
			DamageFont = 4,
			Notice_Korea = 5,
			Max = 6,
		}

		[System.Serializable]
		public class NSetting
		{
			public eNoticeFontType FonType;

			public RectTransform ParentRt;
			public Text TextFont;
			public Text Text_Shadow;
			public CanvasGroup CanvasGr;
			public RectTransform MyRt;

			public FtActor Target; // TowerLevel 용도

		}

		[System.Serializable]
		public class NData
		{
			/// <summary>
			/// Scaled by the height curve and added to the start position. With the default value
			/// only y rises, by up to 60 units.
			/// </summary>
			public Vector2 MaxHeight = new Vector2(0.0f, 60.0f);
			public int FontSize = 30;
			/// <summary>
			/// Seconds before the timed types destroy themselves, and also the divisor for their
			/// progress rate.
			/// </summary>
			public float LifeTime = 0.5f;
			/// <summary>
			/// Ori_AchorPos is the anchored position captured at Init and serves as the baseline
			/// for the rise. CurTime counts elapsed seconds.
			/// </summary>
			public Vector2 Ori_AchorPos; public float CurTime = 0f;

		}
		public NSetting Setting = new NSetting();
		public NData Data = new NData();

		private void Update()
		{
			switch (Setting.FonType)
			{
				case eNoticeFontType.Gold:
					updateGoldFont();
					break;

				case eNoticeFontType.Score:
					updateScoreFont();
					break;

				case eNoticeFontType.TowerLevel:
					updateTowerLevelFont();
					break;

				case eNoticeFontType.DamageFont:
					updateDamageFont();
					break;

				case eNoticeFontType.Notice_Korea:
					updateKoreaNoticeFont();
					break;
			}
		}


		/// <summary>
		/// Places the text over an actor, shifted by its DamageFontOffset. Only Score and
		/// DamageFont get a color here, and only Score gets a "+" prefix and a suffix, so other
		/// types keep the Text's existing color.
		/// </summary>
		public void Init(eNoticeFontType type, RectTransform parentRt, FtActor target, string text, float lifeTime = 0.5f, int fontSize = 30)
		{
			Setting.FonType = type;
			Data.FontSize = fontSize;
			Data.LifeTime = lifeTime;
			Setting.Target = target;

			Setting.TextFont.gameObject.SetActive(true);
			Setting.Text_Shadow.gameObject.SetActive(true);

			Setting.TextFont.text = text;
			Setting.Text_Shadow.text = text;

			Setting.TextFont.fontSize = Data.FontSize;
			Setting.Text_Shadow.fontSize = Data.FontSize;

			Setting.ParentRt = parentRt;
			// Parenting comes before the position is set, so the anchoredPosition read below is
			// relative to the new parent.
			Setting.MyRt.SetParent(Setting.ParentRt);

			Vector3 offset = target.HudSetting.DamageFontOffset;

			RectTransform rt = FtHudManager.Instance.MainCanvas.GetComponent<RectTransform>();
			Vector3 worldPos;
			// The offset is added after projection, so it shifts the text in screen space rather
			// than world space.
			Vector3 targetWorldPos = FtHudManager.Instance.MainCamera.WorldToScreenPoint(target.Position) + offset;
			// Maps the screen point back onto the canvas rectangle's plane as seen from
			// MainCamera, giving a world position for the RectTransform.
			RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, targetWorldPos, FtHudManager.Instance.MainCamera, out worldPos);
			Setting.MyRt.position = worldPos;

			Data.Ori_AchorPos = Setting.MyRt.anchoredPosition;


			switch (Setting.FonType)
			{
				case eNoticeFontType.Score:
					{
						Setting.TextFont.color = new Color(144, 255, 144, 255) / 255.0f;
						Setting.Text_Shadow.color = Color.black;

						Setting.TextFont.text = "+" + text + "점";
						Setting.Text_Shadow.text = "+" + text + "점";
					}
					break;

				case eNoticeFontType.DamageFont:
					{
						Setting.TextFont.color = new Color(253, 38, 51, 255) / 255.0f;
						Setting.Text_Shadow.color = Color.black;
					}
					break;
			}
		}

		/// <summary>
		/// Places the text over a fixed world point with no offset and no Target. Gold gets a
		/// suffix, and Notice_Korea turns a null string into an empty one.
		/// </summary>
		public void Init(eNoticeFontType type, RectTransform parentRt, Vector3 selectPoint, string text, float lifeTime = 0.5f, int fontSize = 30)
		{
			Setting.FonType = type;
			Data.FontSize = fontSize;
			Data.LifeTime = lifeTime;

			Setting.TextFont.gameObject.SetActive(true);
			Setting.Text_Shadow.gameObject.SetActive(true);

			Setting.TextFont.text = text;
			Setting.Text_Shadow.text = text;

			Setting.TextFont.fontSize = Data.FontSize;
			Setting.Text_Shadow.fontSize = Data.FontSize;


			Setting.ParentRt = parentRt;
			Setting.MyRt.SetParent(Setting.ParentRt);

			RectTransform rt = FtHudManager.Instance.MainCanvas.GetComponent<RectTransform>();
			Vector3 worldPos;
			Vector3 targetWorldPos = FtHudManager.Instance.MainCamera.WorldToScreenPoint(selectPoint);
			RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, targetWorldPos, FtHudManager.Instance.MainCamera, out worldPos);
			Setting.MyRt.position = worldPos;


			Data.Ori_AchorPos = Setting.MyRt.anchoredPosition;

			switch (Setting.FonType)
			{
				case eNoticeFontType.Gold:
					{
						Setting.TextFont.color = new Color(240, 255, 0, 255) / 255.0f;
						Setting.Text_Shadow.color = Color.black;

						Setting.TextFont.text = text + "골드";
						Setting.Text_Shadow.text = text + "골드";
					}
					break;

				case eNoticeFontType.Notice_Korea:
					{
						Setting.TextFont.color = new Color(255, 0, 123, 255) / 255.0f;
						Setting.Text_Shadow.color = Color.black;

						Setting.TextFont.text = text ?? "";
						Setting.Text_Shadow.text = text ?? "";
					}
					break;
			}

		}
	
		/// <summary>
		/// This overload is for TowerLevel only; any other type destroys the new object at once.
		/// LifeTime is set here, but updateTowerLevelFont never reads it, so the label lasts until
		/// its Target is null.
		/// </summary>
		public void Init(eNoticeFontType type, RectTransform parentRt, FtActor target, string text, int fontSize)
		{
			if (type != eNoticeFontType.TowerLevel)
			{
				Destroy(gameObject);
				return;
			}

			Setting.FonType = type;
			Data.FontSize = fontSize;
			Data.LifeTime = 1000;
			Setting.Target = target;

			Setting.TextFont.gameObject.SetActive(true);
			Setting.Text_Shadow.gameObject.SetActive(true);

			Setting.TextFont.text = "Lv" + text;
			Setting.Text_Shadow.text = "Lv" + text;

			Setting.TextFont.fontSize = Data.FontSize;
			Setting.Text_Shadow.fontSize = Data.FontSize;

			Setting.TextFont.color = new Color(0, 136, 255, 255) / 255.0f;
			Setting.Text_Shadow.color = Color.black;


			Setting.ParentRt = parentRt;
			Setting.MyRt.SetParent(Setting.ParentRt);

			Vector3 targetPos;
			// Defenders anchor at their HUD bone and other actors at Position. The cast relies on
			// every Defender-typed actor being an FtDefender.
			if (target.ActorType == eActorType.Defender)
			{
				FtDefender defender = (FtDefender)target;
				targetPos = defender.CustomBones.Bone_HUD.position;
			}
			else
			{
				targetPos = target.Position;
			}



			RectTransform rt = FtHudManager.Instance.MainCanvas.GetComponent<RectTransform>();
			Vector3 worldPos;
			Vector3 targetWorldPos = FtHudManager.Instance.MainCamera.WorldToScreenPoint(targetPos);
			RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, targetWorldPos, FtHudManager.Instance.MainCamera, out worldPos);
			Setting.MyRt.position = worldPos;


			Data.Ori_AchorPos = Setting.MyRt.anchoredPosition;

		}





		/// <summary>
		/// CurTime is advanced only at the end, so progress starts at 0 on the first frame and
		/// reaches at most 1. The frame after CurTime passes LifeTime destroys the object instead
		/// of drawing. Example: LifeTime 0.5 and CurTime 0.25 give time 0.5, and a height curve
		/// value of 0.8 lifts the text 48 above its start.
		/// </summary>
		public void updateDamageFont()
		{
			if (Data.CurTime > Data.LifeTime)
			{
				Destroy(gameObject);
				return;
			}

			float time = Data.CurTime / Data.LifeTime;
			float height = JUtil.GetEaseCurveValue(eEaseCurveType.EaseOutCirc, time);
			float alpha = JUtil.GetEaseCurveInverseValue(eEaseCurveType.EaseInOutCirc, time);
			float scale = JUtil.GetEaseCurveInverseValue(eEaseCurveType.EaseInOutElastic, time);


			Setting.MyRt.anchoredPosition = Data.Ori_AchorPos + height * Data.MaxHeight;
			Setting.CanvasGr.alpha = alpha;

			Setting.MyRt.localScale = Vector3.one * scale;



			Color textColor = Setting.TextFont.color;
			textColor.a = alpha;
			// At 0.3 and below, the text alpha is cut to 0. The Text alpha multiplies with the
			// CanvasGroup alpha, so at alpha 0.5 the text shows at about 0.25.
			if (textColor.a <= 0.3f)
				textColor.a = 0;
			Setting.TextFont.color = textColor;

			Color shadowColor = Setting.Text_Shadow.color;
			shadowColor.a = alpha;
			if (shadowColor.a <= 0.3f)
				shadowColor.a = 0;
			Setting.Text_Shadow.color = shadowColor;


			Data.CurTime += Time.deltaTime;
		}

		/// <summary>
		/// Uses the same motion as the damage font, but leaves the shadow's own alpha alone, so the
		/// shadow fades only through the CanvasGroup.
		/// </summary>
		public void updateGoldFont()
		{
			if (Data.CurTime > Data.LifeTime)
			{
				Destroy(gameObject);
				return;
			}
			float time = Data.CurTime / Data.LifeTime;
			float height = JUtil.GetEaseCurveValue(eEaseCurveType.EaseOutCirc, time);
			float alpha = JUtil.GetEaseCurveInverseValue(eEaseCurveType.EaseInOutCirc, time);
			float scale = JUtil.GetEaseCurveInverseValue(eEaseCurveType.EaseInOutElastic, time);


			Setting.MyRt.anchoredPosition = Data.Ori_AchorPos + height * Data.MaxHeight;
			Setting.CanvasGr.alpha = alpha;

			Setting.MyRt.localScale = Vector3.one * scale;

            Color textColor = Setting.TextFont.color;
            textColor.a = alpha;
			if (textColor.a <= 0.3f)
				textColor.a = 0;
			Setting.TextFont.color = textColor;


			Data.CurTime += Time.deltaTime;
		}
		/// <summary>
		/// Fades only through the CanvasGroup: neither Text alpha is changed, and there is no 0.3
		/// cutoff.
		/// </summary>
		public void updateScoreFont()
		{
			if (Data.CurTime > Data.LifeTime)
			{
				Destroy(gameObject);
				return;
			}
			float time = Data.CurTime / Data.LifeTime;
			float height = JUtil.GetEaseCurveValue(eEaseCurveType.EaseOutCirc, time);
			float alpha = JUtil.GetEaseCurveInverseValue(eEaseCurveType.EaseInOutCirc, time);
			float scale = JUtil.GetEaseCurveInverseValue(eEaseCurveType.EaseInOutElastic, time);


			Setting.MyRt.anchoredPosition = Data.Ori_AchorPos + height * Data.MaxHeight;
			Setting.CanvasGr.alpha = alpha;

			Setting.MyRt.localScale = Vector3.one * scale;


			Data.CurTime += Time.deltaTime;
		}

		/// <summary>
		/// Re-projects the Target's anchor point every frame so the label follows it. There is no
		/// rise, fade or scale, and no time limit.
		/// </summary>
		public void updateTowerLevelFont()
		{
			if (Setting.Target == null)
			{
				Destroy(gameObject);
				return;
			}

			Vector3 targetPos;
			if (Setting.Target.ActorType == eActorType.Defender)
			{
				FtDefender defender = (FtDefender)Setting.Target;
				targetPos = defender.CustomBones.Bone_HUD.position;
			}
			else
			{
				targetPos = Setting.Target.Position;
			}


			RectTransform rt = FtHudManager.Instance.MainCanvas.GetComponent<RectTransform>();
			Vector3 worldPos;
			Vector3 targetWorldPos = FtHudManager.Instance.MainCamera.WorldToScreenPoint(targetPos);
			RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, targetWorldPos, FtHudManager.Instance.MainCamera, out worldPos);
			Setting.MyRt.position = worldPos;

		}



		/// <summary>
		/// Uses EaseOutCubic for the fade instead of EaseInOutCirc. As with the gold font, only the
		/// main Text alpha is cut at 0.3.
		/// </summary>
		public void updateKoreaNoticeFont()
		{
			if (Data.CurTime > Data.LifeTime)
			{
				Destroy(gameObject);
				return;
			}

			float time = Data.CurTime / Data.LifeTime;
			float height = JUtil.GetEaseCurveValue(eEaseCurveType.EaseOutCirc, time);
			float alpha = JUtil.GetEaseCurveInverseValue(eEaseCurveType.EaseOutCubic, time);
			float scale = JUtil.GetEaseCurveInverseValue(eEaseCurveType.EaseInOutElastic, time);


			Setting.MyRt.anchoredPosition = Data.Ori_AchorPos + height * Data.MaxHeight;
			Setting.CanvasGr.alpha = alpha;

			Setting.MyRt.localScale = Vector3.one * scale;



			Color textColor = Setting.TextFont.color;
			textColor.a = alpha;
			if (textColor.a <= 0.3f)
				textColor.a = 0;
			Setting.TextFont.color = textColor;

			Data.CurTime += Time.deltaTime;
		}
	}
}
