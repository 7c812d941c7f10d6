/*
 * Tracks whether a build slot holds a defender and shows or hides the slot's EmptyEffect marker to
 * match. Awake finds and hides the marker. Initialize and UnRegisterDefender show it and play its
 * particles, while RegisterDefender pauses its particles, hides it and stores the defender.
 * SetDefender stores a defender without touching the marker.
 */
using UnityEngine;

namespace Zensator.DreamTower
{
	public class FtConstructPoint : FtObject
	{
		public bool IsEmptyPoint
		{
			get
			{
				return null == _constructDefender;
			}
		}

		public FtDefender MyDefender
		{
			get
			{
				return _constructDefender;
			}
		}

		protected GameObject _emptyEffect;
		protected FtDefender _constructDefender;

		public void SetDefender(FtDefender defender)
		{
			_constructDefender = defender;
		}

		public override void Awake()
		{
			base.Awake();

			// The search includes inactive children, and the last object named EmptyEffect wins.
			foreach (Transform t in GetComponentsInChildren<Transform>(true))
			{
				if (t.gameObject.name == "EmptyEffect")
				{
					_emptyEffect = t.gameObject;
				}
			}
			if (null != _emptyEffect)
			{
				_emptyEffect.SetActive(false);
			}
		}

		public void Initialize()
		{
			UnRegisterDefender();
		}

		public void RegisterDefender(FtDefender defender)
		{
			if (null == defender)
			{
				// A null defender is logged and leaves both the slot and the marker unchanged.
				FtLogger.ColorWrite(eLoggerColor.GREEN_Notice, "건설 포인트 디펜더 등록 실패");
				return;
			}

			foreach (ParticleSystem p in _emptyEffect.GetComponentsInChildren<ParticleSystem>(true))
			{
				p.Pause();
			}
			_emptyEffect.SetActive(false);

			_constructDefender = defender;
		}

		public void UnRegisterDefender()
		{
			_emptyEffect.SetActive(true);
			_constructDefender = null;
			foreach (ParticleSystem p in _emptyEffect.GetComponentsInChildren<ParticleSystem>(true))
			{
				p.Play();
			}
		}
	}
}
