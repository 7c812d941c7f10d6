/*
 * Shows one of several prebuilt sets of construct buttons and fills each button from the stage's
 * defender list. Awake finds the set roots under the first child, keys them from 3 upward, gathers
 * each set's FtConstructButton components and records their starting anchored positions. Each
 * OnEnable activates only the set whose key equals the user input's ConstructMenuCount and calls
 * InitData on that set's buttons in order.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.DreamTower
{
    public class FtWindow_ConstructMenu : JWindow_base
    {
        [System.Serializable]
        public class NProductionData
        {
            public Vector2 ButtonOrigineSize = new Vector2(75f, 75f);
            /// <summary>
            /// For each set key, the anchored positions of that set's buttons in the order
            /// GetComponentsInChildren returned them, captured once in initData.
            /// </summary>
            public Dictionary<int,List<Vector3>> BtOriAchorPosition = new Dictionary<int, List<Vector3>>();       
        }
        public NProductionData ProductionData = new NProductionData();
        /// <summary>
        /// Awake replaces this with the first child when that child is named Root; otherwise the
        /// scene-assigned value stays.
        /// </summary>
        public GameObject ButtonRoot; //씬에서 할당해줘야함
        public Dictionary<int, GameObject> Dic_ButtonSetRoot = new Dictionary<int, GameObject>();
        public Dictionary<int ,List<FtConstructButton>> Dic_ButtonSet = new Dictionary<int, List<FtConstructButton>>();
        /// <summary>
        /// Reread from ConstructMenuCount on every enable.
        /// </summary>
        public int UseButtonSetKey = 0;

        public override void Awake()
        {
            base.Awake();
            GameObject root = gameObject.transform.GetChild(0).gameObject;
            if(root.name=="Root")
            {
                ButtonRoot = root;
            }

            initData();
        }
        public override void OnEnable()
        {
            initButton();
        }

        private void initData()
        {
            //건설메뉴 데이터 초기화
            //1.Menu ButtonSet
            for(int i=0;i<ButtonRoot.transform.childCount;i++)
            {
                //생성된 버튼셋 데이터를 받음.
                Dic_ButtonSetRoot.Add(i+3, ButtonRoot.transform.GetChild(i).gameObject); //3개에서 2개를 사용한다고 할때 시작키 3으로 함
            }
            // Sets are keyed from 3 up, so two children get keys 3 and 4; Add throws on a repeated
            // key, which is why initData runs only once, from Awake.
            foreach(var vSetRoot in Dic_ButtonSetRoot) //여러 셋중 하나를 다시 받아야함.
            {
                List<FtConstructButton> buttons = new List<FtConstructButton>();
                // Without includeInactive, buttons on objects that are inactive at Awake time are
                // left out of the set and never initialized.
                var vButtons = vSetRoot.Value.gameObject.GetComponentsInChildren<FtConstructButton>();
                foreach(var button in vButtons)
                {
                    buttons.Add(button);
                }
                Dic_ButtonSet.Add(vSetRoot.Key, buttons);
            }
            //버튼 셋 위치 초기화
            foreach(var vButtonSet in Dic_ButtonSet)
            {
                List<Vector3>  vPosition = new List<Vector3>();
                foreach(var but in vButtonSet.Value)
                    vPosition.Add(but.GetComponent<RectTransform>().anchoredPosition);

                ProductionData.BtOriAchorPosition.Add(vButtonSet.Key, vPosition);          
            }          
        }
        
       

        private void initButton()
        {
            //인게임 세팅 데이터       
            UseButtonSetKey = FtScene_InGame.Instance.StageManagers.UserInput.ConstructMenuCount;
            FtLogger.ColorWrite(eLoggerColor.YELLOW_GameLogic, $"건설 메뉴 UI 초기화 [SET{UseButtonSetKey}]");

            //1.메뉴 UI 초기화
            foreach(var vSetRoot in Dic_ButtonSetRoot)
            {               
                if (vSetRoot.Key == UseButtonSetKey)
                {
                    vSetRoot.Value.SetActive(true);
                }
                else
                {
                    vSetRoot.Value.SetActive(false);
                }
            }

            // Throws KeyNotFoundException if ConstructMenuCount matches none of the keys built in
            // initData.
            var ButtonSet = Dic_ButtonSet[UseButtonSetKey];

            //2.아이템 데이터 초기화
            for (int i = 0; i < ButtonSet.Count; i++)
            {
                // Button i takes the stage's i-th defender, so StageDefenders needs at least as
                // many entries as the set has buttons; each button object is renamed after its
                // defender.
                FtDataInfo_Defender vDefenderInfo = FtScene_InGame.Instance.UserInput.State.StageDefenders[i].Defender;
                ButtonSet[i].name = vDefenderInfo.Name;
                ButtonSet[i].InitData(vDefenderInfo.Key);
            }
        }
    }
}
