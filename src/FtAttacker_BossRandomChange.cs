/*
 * Boss skill that first shows the tower block image, returns input to Normal and closes the
 * construct and upgrade menus, so none stays open during the skill.
 */
using UnityEngine;
using DG.Tweening;

namespace Zensator.DreamTower
{
    /// <summary>
    /// 타워 위치 변경
    /// </summary>
    public class FtAttacker_BossRandomChange : FtAttacker
    {
        public override void OnSkill()
        {
            JSingleton<FtWindowManager>.Instance.InGameTowerBlockImage.gameObject.SetActive(true);
            FtScene_InGame.Instance.UserInput.ChangeState(eInputState.Normal);
            JSingleton<FtWindowManager>.Instance.CloseUI(eWindowType.ConstructMenu);
            JSingleton<FtWindowManager>.Instance.CloseUI(eWindowType.UpgradeMenu);

            // Uses the first unique skill only; an empty UniqueSkillData makes index 0 throw. The
            // projectile gets no target and takes the skill data instead.
            var skillData = AttackData.UniqueSkillData[0];
            var projectileEffect = skillData.ProjectileName;
            var newEffect = FtPrefabManager.Instance.NewEffect<FtBullet_BossChangeTower>(projectileEffect, Position, Quaternion.identity, InGame.EffectRoot);
            newEffect.Initialize(this, null, Vector3.zero, this.Position, InGame.EffectRoot, skillData);
        }
    }
}
