/*
 * Base class for stage actors. It holds hit points, buffs, effect names and HUD offsets, and
 * routes hits, birth and death through overridable hooks. Initialize registers the actor with
 * StageActor, finds its Animator and builds a "Buffs" child transform. AddAbnormal later parents
 * incoming buffs under that transform, so Initialize must run first. UpdateAbnormal rebuilds the
 * move and motion multipliers on each call by letting each remaining buff Apply, then sets the
 * animator speed from them. OnDie removes the actor from StageActor and spawns the destroy effect,
 * and OnBirth spawns the birth effect at the current position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zensator.DreamTower
{
	public class FtActor : FtObject
	{
		[Serializable]
		public class NEffect
		{
			public string _birthEffectName;
			public string _destroyEffectName;
		}
		[Serializable]
		public class NDataInfo
		{
			public FtDataInfo_Defender Defender;
			public FtDataInfo_StageAttacker StageAttacker;
			public FtDataInfo_Skill Skill;
		}
		[Serializable]
		public class NHud
		{
			public FtHealthBar HealthBar;
			public Vector3 HealthBarOffset = new Vector3(0, 57, 0);
			public Vector3 DamageFontOffset = new Vector3(0, 25, 0);
			public float ActorAttackRangeOffsetY = 0;
			public float ActorPointerOffsetY = 0.1f;
		}

		public NDataInfo DataInfo = new NDataInfo();
		public NEffect Effects = new NEffect();
		public NHud HudSetting = new NHud();
		public List<FtBuffBase> Buffs = new List<FtBuffBase>();
		/// <summary>
		/// _hp and _maxHp are public fields, so other code can write them directly and bypass the
		/// Hp and MaxHp properties.
		/// </summary>
		public float _hp;
		public float _maxHp;
		/// <summary>
		/// Both multipliers are offsets around a base of 1. UpdateAbnormal zeroes them before buffs
		/// apply, then uses 1 + _motionSpeedMul as the animator speed.
		/// </summary>
		public float _moveSpeedMul;
		public float _motionSpeedMul;

		protected Animator _animator;
		private Collider _myCollider;
		protected bool _deadMotion;
		protected bool _onRemove;
		protected Transform _rootBuff;

		public virtual eActorType ActorType
		{
			get
			{
				return eActorType.Unknown;
			}
		}

		public Animator Animator
		{
			get
			{
				return _animator;
			}
		}

		public float AnimatorSpeed
		{
			get
			{
				return _animator.speed;
			}

			set
			{
				_animator.speed = value;
			}
		}

		public float Hp
		{
			get
			{
				return _hp;
			}
			set
			{
				_hp = value;
			}
		}

		public float MaxHp
		{
			get
			{
				return _maxHp;
			}
			set
			{
				_maxHp = value;
			}
		}

		public bool IsLive
		{
			get
			{
				// Only a negative Hp counts as dead, so Hp of exactly 0 still reads as live, while
				// HealthBarComputation already stops at 0.
				if (Hp < 0)
				{
					return false;
				}
				return true;
			}
		}

		public virtual bool IsDeadMotion
		{
			get
			{
				return _deadMotion;
			}
		}

		public virtual bool OnRemove
		{
			get
			{
				return _onRemove;
			}
		}

		public string BirthEffectName
		{
			get
			{
				return Effects._birthEffectName;
			}

			set
			{
				Effects._birthEffectName = value;
			}
		}

		public string DestroyEffectName
		{
			get
			{
				return Effects._destroyEffectName;
			}

			set
			{
				Effects._destroyEffectName = value;
			}
		}

		/// <summary>
		/// Holds the speed stored by SaveCurrentAnimationSpeed for LoadCurrentAnimationSpeed. It
		/// starts at 1, so a Load with no prior Save sets normal speed.
		/// </summary>
		protected float CurrentAnimationSpeed = 1.0f;

		public override void Awake()
		{
			base.Awake();

			// The collider is cached for GetObjectCenterPosition, which returns plain Position
			// when the object has none.
			_myCollider = gameObject.GetComponent<Collider>();
		}

		protected virtual void Initialize(JDataInfo di)
		{
			StageActor.AddActor(this);

			_animator = GetComponentInChildren<Animator>();

			// The Buffs child gets an identity local transform, so buffs that AddAbnormal parents
			// under it share the actor's origin, rotation and scale.
			_rootBuff = new GameObject("Buffs").transform;
			_rootBuff.parent = transform;
			_rootBuff.localPosition = Vector3.zero;
			_rootBuff.localRotation = Quaternion.identity;
			_rootBuff.localScale = Vector3.one;
		}

		public override void OnDestroy()
		{
			if (null == _rootBuff)
			{
				return;
			}
			Destroy(_rootBuff.gameObject);
			base.OnDestroy();
		}

		public virtual void Update()
		{
		}

		protected virtual void OnBirth()
		{
			EmitBirthEffect(Position);
		}

		public virtual void OnHit(eDamageType damageType)
		{
			// Each listed damage type calls one hook, and a type not listed makes no call.
			switch (damageType)
			{
				case eDamageType.Single:
				OnHitSingle();
				break;
				case eDamageType.Splash:
				OnHitSplash();
				break;
				case eDamageType.Dot:
				OnHitDoT();
				break;
				case eDamageType.Range:
				OnHitRange();
				break;
				case eDamageType.Channel:
				OnHitChannel();
				break;
				case eDamageType.Chain:
				OnHitChannel();
				break;
			}
		}

		protected virtual void OnHitSingle() { }
		protected virtual void OnHitSplash() { }
		protected virtual void OnHitDoT() { }
		protected virtual void OnHitRange() { }
		protected virtual void OnHitChannel() { }
		protected virtual void OnHitChain() { }

		protected virtual void OnDie()
		{
			StageActor.RemoveActor(this, true);
			EmitDestroyEffect(Position);
		}

		protected virtual void EmitBirthEffect(Vector3 worldPos)
		{
			if (!string.IsNullOrEmpty(BirthEffectName))
			{
				// The effect is spawned under InGame.EffectRoot at worldPos with no rotation.
				// Because of the null-conditional Play, a prefab without a ParticleSystem is still
				// spawned but not played.
				GameObject effect = FtPrefabManager.Instance.NewEffect(BirthEffectName, worldPos, Quaternion.identity, InGame.EffectRoot);
				effect.GetComponentInChildren<ParticleSystem>()?.Play();
			}
		}

		protected virtual void EmitDestroyEffect(Vector3 worldPos)
		{
			if (!string.IsNullOrEmpty(DestroyEffectName))
			{
				GameObject effect = FtPrefabManager.Instance.NewEffect(DestroyEffectName, worldPos, Quaternion.identity, InGame.EffectRoot);
				// The root object is checked first and children only as a fallback, so the root's
				// particle system wins when both have one.
				ParticleSystem particle = effect.GetComponent<ParticleSystem>();
				if (null == particle)
				{
					particle = effect.GetComponentInChildren<ParticleSystem>();
				}
				particle?.Play();
			}
		}

		public void HealthBarComputation()
		{
			// Actors at zero or less hp skip the update, so the bar keeps its last scale.
			if (0 >= _hp)
			{
				return;
			}

			Transform outline = null;
			Transform hpbar = null;

			// All descendants are searched by name, and if several share a name, the last one
			// found wins.
			Transform[] trans = gameObject.GetComponentsInChildren<Transform>();
			foreach (Transform t in trans)
			{
				if ("HealthBar" == t.name)
				{
					hpbar = t;
				}
				else if ("HealthOutline" == t.name)
				{
					outline = t;
				}
			}
			if (null == hpbar
				|| null == outline)
			{
				return;
			}

			// This is the fraction of health left. For example, _hp 50 of _maxHp 200 gives 0.25;
			// scaled by an outline scale of (2,1,1), the bar becomes (0.5,1,1) and stays
			// proportional to the outline.
			float percent = (1.0f / _maxHp) * _hp;

			Vector3 scale = new Vector3(percent, 1, 1);
			scale.Scale(outline.localScale);

			hpbar.localScale = scale;
		}

		public void AddAbnormal(FtBuffBase buff, int key)
		{
			// Dead actors (negative Hp) take no new buffs.
			if (!IsLive)
			{
				return;
			}

			FtDataInfo_Buff abnormalInfo = FtDataInfoManager.FindBuff(key);
			// The buff is parented and initialised before the duplicate check, so even a buff that
			// is then rejected has been Init-ed against this actor before Destroy.
			buff.gameObject.transform.SetParent(_rootBuff);
			buff.transform.localPosition = Vector3.zero;
			buff.transform.localRotation = Quaternion.identity;
			buff.transform.localScale = Vector3.one;
			buff.Init(abnormalInfo, this);

			// A new effect is added only when the first active one of its type is at a lower level,
			// which then expires; otherwise the new one is destroyed.
			bool addAbnomral = true;
			int removeIndex = -1;
			foreach (var buffer in Buffs)
			{
				// 같은 타입의 도트 이상 현상이 있을 경우
				if (buffer._abnormalType == abnormalInfo.AbnormalType
					&& buffer.gameObject.activeSelf)
				{
					// For example, an active level 1 buff and an incoming level 2 buff: the new
					// one is kept and the old one's index is recorded. An incoming level 1 buff
					// against an active level 1 or 2 buff is destroyed.
					if (buffer._abnormalLevel < abnormalInfo.AbnormalLevel)
					{
						addAbnomral = true;
						removeIndex = Buffs.FindIndex(d => d == buffer);
					}
					else if (buffer._abnormalLevel == abnormalInfo.AbnormalLevel && 0.05f < buffer.LivePercent)
					{
						buff.Destroy();
						addAbnomral = false;
					}
					else
					{
						buff.Destroy();
						addAbnomral = false;
					}
					break;
				}
			}
			if (!addAbnomral)
			{
				return;
			}

			// The new buff is added before the old one is retired. Add appends at the end, so
			// removeIndex still points at the old buff.
			Buffs.Add(buff);
			RemoveAbnomral(removeIndex);
		}

		public void RemoveAbnomral(FtBuffBase buff)
		{
			// Null or unlisted buffs are ignored. This only removes the buff from the list and
			// does not destroy its GameObject.
			if (null == buff
				|| !Buffs.Contains(buff))
			{
				return;
			}

			Buffs.Remove(buff);
		}

		public void RemoveAbnomral(int index = -1)
		{
			// -1 is the value AddAbnormal passes when no weaker buff was found to replace.
			if (-1 == index)
			{
				return;
			}

			// Instead of removing the buff from the list, this pushes its _lifeTime one past
			// _maxlifeTime and leaves it in Buffs.
			Buffs[index]._lifeTime = Buffs[index]._maxlifeTime + 1;
		}

		public void RemoveAbnomral(string buffType)
		{

		}

		public void RemoveAbnormal(FtActor master)
		{

		}

		protected void UpdateAbnormal()
		{
			// Multipliers are rebuilt from zero on each call, so a buff contributes only while it
			// stays in the list.
			_moveSpeedMul = 0;
			_motionSpeedMul = 0;
			// Null and no-longer-live buffs are purged before the rest apply.
			Buffs.RemoveAll(d => null == d || !d.IsLive);
			foreach (FtBuffBase buff in Buffs)
			{
				if (null != buff || buff.IsLive)
				{
					buff.Apply();
				}
			}
			if (null != _animator)
			{
				// For example, _motionSpeedMul -0.3 gives speed 0.7, while -1.5 gives -0.5, which
				// the next check clamps to 0 so the animator stops.
				AnimatorSpeed = 1 + _motionSpeedMul;
				if (0 >= Animator.speed)
				{
					Animator.speed = 0;
				}
				// _moveSpeedMul is floored at -1, so 1 + _moveSpeedMul never drops below 0. This
				// clamp runs only when an animator exists.
				if (-1 > _moveSpeedMul)
				{
					_moveSpeedMul = -1;
				}
			}
		}

		public float Distance(FtActor target)
		{
			return Vector3.Distance(target.Position, Position);
		}

		public float Distance(Vector3 center)
		{
			return Vector3.Distance(center, Position);
		}

		public bool InRange(Vector3 center, float range)
		{
			// The comparison is strict, so a point exactly at range counts as out.
			return Vector3.Distance(Position, center) < range;
		}

		public void SaveCurrentAnimationSpeed()
		{
			if (null != _animator)
			{
				CurrentAnimationSpeed = _animator.speed;
				// This freezes the animator. A second Save before Load would store this 0 and lose
				// the earlier speed.
				_animator.speed = 0;
			}
		}
		public void LoadCurrentAnimationSpeed()
		{
			if (null != _animator)
			{
				_animator.speed = CurrentAnimationSpeed;
			}
		}

		public Vector3 GetObjectCenterPosition()
		{
			if (null == _myCollider)
			{
				return Position;
			}

			Vector3 centerpos = Position;
			// Matching on the full type name means only these exact Unity collider types enter the
			// two branches.
			string colliderType = _myCollider.GetType().ToString();
			if (colliderType == "UnityEngine.BoxCollider")
			{
				BoxCollider box = (BoxCollider)_myCollider;
				// The collider center is scaled by the local scale but not rotated. For example,
				// center (0,1,0) with scale (2,2,2) gives offset (0,2,0), which is added to
				// Position.
				Vector3 offset = new Vector3(box.center.x * this.transform.localScale.x, box.center.y * this.transform.localScale.y, box.center.z * this.transform.localScale.z);
				centerpos = Position + offset;
			}
			else if (colliderType == "UnityEngine.SphereCollider")
			{
				SphereCollider sphere = (SphereCollider)_myCollider;
				Vector3 offset = new Vector3(sphere.center.x * this.transform.localScale.x, sphere.center.y * this.transform.localScale.y, sphere.center.z * this.transform.localScale.z);
				centerpos = Position + offset;
			}
			// Any other collider type returns Position.
			return centerpos;
		}
	}
}
