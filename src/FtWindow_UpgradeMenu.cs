/*
 * Fills the upgrade menu's sell and upgrade cost labels from the selected defender each time the
 * menu is enabled, and passes menu button indices to the user input's upgrade handler. The upgrade
 * cost comes from the defender that the selected one's UpgradeGuid resolves to.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.DreamTower
{
    public class FtWindow_UpgradeMenu : JWindow_base
    {
        public Text UpgradeCostText;
        public Text CellCostText;

        public override void Awake()
        {
            base.Awake();
        }

        public override void OnEnable()
        {
            initData();
        }
        private void initData()
        {
            FtLogger.ColorWrite(eLoggerColor.GREEN_Notice, $"업그레이드 메뉴 데이터 초기화.");

            // The null-conditional makes this null when there is no in-game scene as well, and
            // both cases leave the labels untouched.
            FtStageUserInput userInput = FtScene_InGame.Instance?.UserInput;
            if (null == userInput)
            {
                return;
            }
            // Reads through Selection.SelectDefender, so a defender must be selected when the menu
            // opens.
            int sellCost = userInput.Selection.SelectDefender.DataInfo_Defender.CostSell; //현재 디펜더 판매 비용
            FtDataInfo_Defender upgradeTowerData = FtDataInfoManager.FindDefender(userInput.Selection.SelectDefender.DataInfo_Defender.UpgradeGuid);

            CellCostText.text = string.Format("{0}", sellCost); //UI 비용 표시 (판매비용)           
            // If the defender has no upgrade, the upgrade cost text keeps its old value.
            if(null==upgradeTowerData)
            {
                return;
            }
            UpgradeCostText.text = string.Format("{0}",upgradeTowerData.CostBuy); //UI 비용 표시 (구매비용)
        }

        
        /// <summary>
        /// The index goes to OnMenu_Upgrade unchanged, followed by the same click sound the
        /// construct buttons play.
        /// </summary>
        public void OnClick_Menu(int index)
        {
            FtLogger.ColorWrite(eLoggerColor.GREEN_Notice, $"[UpgradeMenu] {index}");

            FtScene_InGame.Instance.UserInput.OnMenu_Upgrade(index);
            JSoundManager.Instance.PlayEffectSync("TowerButton_ClickResult");
        }
    }
}
