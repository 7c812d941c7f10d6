using UnityEngine;

namespace Zensator.DreamTower
{
    /// <summary>
    /// 버프/디버프 베이스
    /// </summary>
    public class FtBuffBase : JObject
    {
        public int _key;
        public eAbnormalType _abnormalType;
        public int _abnormalLevel;

        public bool _isOverap;              // 버프 중첩 여부
        public int _maxOverapCount;         // 버프 최대 활성 횟수
        protected int _overapCount = 1;

        public float _maxlifeTime;             // 버프 지속시간

        public eAbnormalParamApplyType _applyType;      // 지속시간간 적용될 파라미터
        public float _damage;               // 입힐 수 있는 데미지
        public float _plusParam;            // 증가량
        public float _minusParam;           // 감소량
        public float _dotApplyTime;         // 도트 적용 시간

        protected FtActor _target;

        public float _lifeTime;
        protected bool _dotApply;
        protected float _dotTime;

        /// <summary>
        /// The buff is live while elapsed time is below its duration, so a duration of 0 makes it
        /// dead from the start.
        /// </summary>
        public bool IsLive { get { return _lifeTime < _maxlifeTime; } }


        /// <summary>
        /// 체력바에 표시하기 위한 퍼센트 0 ~ 1
        /// </summary>
        public float LivePercent => 1f - (_lifeTime / _maxlifeTime);

        /// <summary>
        /// 버프 적용자 초기화(귀속 됨)
        /// </summary>
        /// <param name="target"></param>
        public virtual void Init(FtDataInfo_Buff data, FtActor target)
        {
            // With a null target the object is destroyed and no fields are set.
            if (null == target)
            {
                Destroy(gameObject);
                return;
            }
            _target = target;

            _key = data.Key;
            _abnormalType = data.AbnormalType;
            _abnormalLevel = data.AbnormalLevel;

            _isOverap = data.IsOverap;
            _maxOverapCount = data.MaxOverapCount;

            _maxlifeTime = data.LifeTime;

            _applyType = data.ApplyType;
            _damage = data.Damage;
            _plusParam = data.PlusParam;
            _minusParam = data.MinusParam;
            _dotApplyTime = data.DotApplyTime;

            gameObject.SetActive(true);
        }

        /// <summary>
        /// Time advances before the live check, so the frame that passes the duration deactivates
        /// the buff.
        /// </summary>
        public virtual void Apply()
        {
            updateAbnormalTime();

            // 죽었으면 상태 종료
            if (!IsLive || null == _target || !_target.IsLive)
            {
                gameObject.SetActive(false);
                return;
            }
        }

        void updateAbnormalTime()
        {
            _lifeTime += Time.deltaTime;
            _dotTime += Time.deltaTime;

            // _dotTime is never reset here, so once set, _dotApply stays true.
            if (_dotTime >= _dotApplyTime)
            {
                _dotApply = true;
            }
        }

        /// <summary>
        /// 현재 타겟에걸려있는 버프의 데이터보다 좋은 지 검사 로직
        /// </summary>
        /// <param name="compareBuff"></param>
        /// <returns></returns>
        public virtual bool IsBetter(FtBuffBase compareBuff)
        {
            // 속성이 같은데
            // 기존버프의 레벨보다 버프의 레벨이 큰 경우
            if (_abnormalType == compareBuff._abnormalType && _abnormalLevel < compareBuff._abnormalLevel)
                return true;

            return false;
        }
    }
}
