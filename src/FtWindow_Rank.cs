/*
 * Builds the ranking window each time it is enabled. The user's own row is filled from the current
 * user's join data, and 200 list rows are cloned from LstItem under Content and kept in Dic_Rank
 * by rank. All ranks and scores are fixed values set in WindowInit, with the user at rank 2 and
 * score 9999. Disabling the window destroys every cloned row and empties the dictionary, so each
 * enable builds a fresh list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Zensator.DreamTower
{
    public class FtWindow_Rank : JWindow_base, Interface_FtWindow
    {
        /// <summary>
        /// Max sits after the last entry, so its value, 2, is the number of entries before it.
        /// </summary>
        public enum ePrevScene
        {
            Lobby = 0, GameResult,

            Max
        }

        public ePrevScene PrevScene;
        public RectTransform Background;
        public Dropdown SelectStage;
        public FtLstItem_Rank LstItem;
        public RectTransform Content;
        protected CanvasGroup canvasgroup;

        public NMyData MyData = new NMyData();
        [System.Serializable]
        public class NMyData
        {
            // 복사 데이터
            public int MyRank;
            public int MyScore;
            public string stage;
            public Text Rank;
            public Text Info;
            public Text Score;
            public GameObject GoldTrophy;
            public GameObject SilverTrophy;
            public GameObject BronzTrophy;

            /// <summary>
            /// Stores rank and score as ints in MyRank and MyScore, then displays the row with the
            /// same logic as FtLstItem_Rank.Initialize. int.Parse throws a FormatException on
            /// non-numeric text.
            /// </summary>
            public void InitMyData(string rank, string grade, string myClass, string number, string name, string score)
            {
                MyRank = int.Parse(rank);
                MyScore = int.Parse(score);
                Info.gameObject.SetActive(true);
                Score.gameObject.SetActive(true);

                Info.text = grade + "학년" + myClass + "반" + number + "번" + name;
                Score.text = score;

                GoldTrophy.SetActive(false);
                SilverTrophy.SetActive(false);
                BronzTrophy.SetActive(false);
                Rank.gameObject.SetActive(false);

                int rankint = int.Parse(rank);
                if (rankint == 1)
                {
                    GoldTrophy.SetActive(true);
                }

                else if (rankint == 2)
                {
                    SilverTrophy.SetActive(true);
                }

                else if (rankint == 3)
                {
                    BronzTrophy.SetActive(true);
                }

                else
                {
                    Rank.gameObject.SetActive(true);
                    Rank.text = rank;
                }
            }
        }



        /// <summary>
        /// Keyed by rank 1 to 200; OnDisable walks these entries to destroy the cloned rows.
        /// </summary>
        protected Dictionary<int, FtLstItem_Rank> Dic_Rank = new Dictionary<int, FtLstItem_Rank>();

        public override void OnEnable()
        {
            // Every enable passes Lobby as the previous scene, then rebuilds the rows through
            // WindowInit.
            InitRankPage(ePrevScene.Lobby);
        }

        public override void OnDisable()
        {
            base.OnDisable();

            // Destroys the row objects before clearing, since Clear alone would leave them under
            // Content.
            foreach (FtLstItem_Rank item in Dic_Rank.Values)
            {
                Destroy(item.gameObject);
            }
            Dic_Rank.Clear();
        }

        public void Update()
        {
            
        }

        public void InitRankPage(ePrevScene prevSceneType)
        {
            PrevScene = prevSceneType;
            canvasgroup = Background.gameObject.GetComponent<CanvasGroup>();
            WindowInit();
        }

        #region Window Behavior
        public void WindowInit()
        {
            FtNetData_User ftuser = FtDataCenter.Instance.NetUser;
            MyData.InitMyData(2.ToString(),
                ftuser.JoinData.Grade.ToString(),
                ftuser.JoinData.Class.ToString(),
                ftuser.JoinData.Number.ToString(),
                ftuser.JoinData.Name,
                9999.ToString());

            // Clear only drops references; the rows themselves are destroyed in OnDisable.
            // Starting empty keeps Dictionary.Add from throwing on a repeated rank key.
            Dic_Rank.Clear();
            // Rows are numbered from 1, so the first three get the trophies.
            for (int i = 1; i <= 200; i++)
            {
                FtLstItem_Rank item = Instantiate(LstItem, Content);
                // MyData.MyRank is 2 here, so row 2 gets the user's details, score 9999 and a
                // silver trophy. Every other row i shows grade 6, class 6, number i, name Ti and
                // score i.
                if(i == MyData.MyRank)
                {
                    item.Initialize(
                        i.ToString(),
                        ftuser.JoinData.Grade.ToString(),
                        ftuser.JoinData.Class.ToString(),
                        ftuser.JoinData.Number.ToString(),
                        ftuser.JoinData.Name,
                        9999.ToString());
                }
                else
                {
                    item.Initialize(i.ToString(), 6.ToString(), 6.ToString(), i.ToString(), string.Format("T{0}", i), i.ToString());
                }
                item.name = string.Format("Rank-{0}", i);
                Dic_Rank.Add(i, item);
            }
        }

        public void WindowClear()
        {
            
        }

        private void findMyRank()
        {

        }
        #endregion

        #region Button Envent
        /// <summary>
        /// Deactivating triggers OnDisable, which destroys the rows.
        /// </summary>
        public void OnClick_CloseRank()
        {
            gameObject.SetActive(false);
        }

        public void OnClick_FindMyRank()
        {
            findMyRank();
        }
        #endregion
    }
}
