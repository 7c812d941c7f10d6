/*
 * Ties one construct-menu button to a defender record chosen by key. InitData stores the key, then
 * wires the Button click and fills the icons and cost label from the record that DataInfo_Defender
 * looks up. A click passes that record to the in-game user input's construct handler and plays a
 * click sound. InitData must run before any click, since every lookup goes through the stored key.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.DreamTower
{
    public class FtConstructButton : MonoBehaviour
    {
        public Image Icon;
        public Image PressIcon;
        public Image HoverImage;
        public Text Text_Cost;

        /// <summary>
        /// Holds -1 until InitData stores a real key.
        /// </summary>
        public int DefenderKey = -1;

        /// <summary>
        /// 연결된 디펜더 데이터 프로퍼티
        /// </summary>
        public FtDataInfo_Defender DataInfo_Defender
        {
            get
            {
                // The record is looked up again on every read, so initButton's three reads and
                // OnClick_Menu's read each query the manager with the current key.
                return FtDataInfoManager.FindDefender(DefenderKey);
            }
        }

        private void Update()
        {
        }


        /// <summary>
        /// 인게임 데이터를 초기화하는 함수
        /// </summary>
        public void InitData(int defenderKey)
        {
            DefenderKey = defenderKey;

            // Runs after the key is stored because initButton reads DataInfo_Defender, which
            // resolves through DefenderKey.
            initButton();
        }

        private void initButton()
        {
            //UI 버튼 > 인게임 버튼
        
            Button bt = GetComponent<Button>();
            // Clearing first keeps a reused button from stacking OnClick_Menu handlers when
            // InitData is called again, which would fire it several times per click.
            bt.onClick.RemoveAllListeners();
            bt.onClick.AddListener(OnClick_Menu);

            //건설 메뉴에서 사용하는 아이콘
            Sprite defenderIcon = FtPrefabManager.Instance.NewSprite(DataInfo_Defender.CharacterIcon);
            Icon.sprite = defenderIcon;
            PressIcon.sprite = defenderIcon;

            HoverImage.sprite = FtPrefabManager.Instance.NewSprite(DataInfo_Defender.CharacterIcon2);

            // Uses the first Text found on this object or its children rather than the Text_Cost
            // field, and writes the buy cost there as a plain number with best-fit sizing off.
            Text text = GetComponentInChildren<Text>();
            text.text = DataInfo_Defender.CostBuy.ToString();
            text.resizeTextForBestFit = false;
        }

        public void OnClick_Menu()
        {
            Debug.Log("이거 호출하나요?");
            FtLogger.ColorWrite(eLoggerColor.GREEN_Notice, $"건설 메뉴 : 디펜더 키[ {DefenderKey}]");
            FtScene_InGame.Instance.StageManagers.UserInput.OnMenu_Construct(DataInfo_Defender);
            JSoundManager.Instance.PlayEffectSync("TowerButton_ClickResult");
        }
    }
}
