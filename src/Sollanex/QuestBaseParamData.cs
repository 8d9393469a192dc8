/*
 * Wraps one row of quest JSON. SetByObject keeps the row's questID when present, its type string,
 * and its numbered param values as a positional string list. The typed properties read that list
 * by index. The ID enum restarts at 0 for each row kind, so each group of properties is meaningful
 * only for the matching dataType. QuestParamData.SetData chooses which group to read, and
 * QuestDataManager supplies the rows in file order.
 */
using System;
using System.Collections.Generic;
using SolviVik;


namespace Sollanex
{
    /// <summary>
    /// クエスト＆演出名＆必要アイテムベースパラメータデータ
    /// </summary>
    public class QuestBaseParamData : ParamDataBase
    {
        #region 定義（列挙型）
        /// <summary>
        /// ID
        /// </summary>
        private enum ID
        {
            /// <summary>
            /// Each group restarts at 0, and the values are positions in generalParameter, one
            /// group per row kind. For example, QUEST_BG_ID, ITEM_CATE, STEP_NUM and INFO_NUM all
            /// equal 0, and INFO_ID equals 2, meaning param3.
            /// </summary>
            QUEST_BG_ID = 0,
            QUEST_ICON_ID,
            ITEM_CATE = 0,
            ITEM_ID,
            ITEM_NUM,
            COMPLETE_REWARD_CATE = 0,
            COMPLETE_REWARD_ID,
            COMPLETE_REWARD_NUM,
            /// <summary>
            /// The bonus group runs from BONUS_NUM = 0 to EXTENDED_DATA_1 = 5. No property in this
            /// class reads it.
            /// </summary>
            BONUS_NUM = 0,
            BONUS_ID,
            REWARD_CATE,
            REWARD_ID,
            REWARD_NUM,
            EXTENDED_DATA_1,
            STEP_NUM = 0,
            STEP_ID,
            INFO_NUM = 0,
            INFO_CATE,
            INFO_ID,
        }
        #endregion // 定義（列挙型）

        #region フィールド（変数）
        /// <summary>
        /// パラメータのリスト
        /// </summary>
        private List<string> generalParameter = new List<string>();
        #endregion // フィールド（変数）

        #region プロパティ
        /// <summary>
        ///クエスト用ID
        /// </summary>
        public QuestID.ID questID { get; private set; }

        /// <summary>
        /// データの種類
        /// </summary>
        public string dataType { get; private set; }
        #endregion // プロパティ


        #region 関数
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public QuestBaseParamData()
        {
            // A row with an empty questID keeps QUEST_ID_NULL. QuestDataManager relies on that to
            // attach the row to the last quest it saw.
            questID  = QuestID.ID.QUEST_ID_NULL; 
            dataType = string.Empty            ;
        }


        /// <summary>
		/// この型に変換
		/// </summary>
		/// <param name="_obj">変換対象のデータ</param>
        public override void SetByObject(Dictionary<string, Object> _obj)
        {
            dic = _obj;

            // GetData is called twice for the same key: once to test for an empty string, and once
            // to convert the name.
            if ((string)GetData("questID") != string.Empty)
            {
                questID = QuestID.NAME_TO_ID((string)GetData("questID"));
            }
            dataType = (string)GetData("type");

            // エラー用のパラメータを除いて格納する( 処理的にデータのメッセージ名も格納する )
            for (int i = 1; i < dic.Count - 2; i++)
            {
                // The loop reads param1 through param(Count-3). A row with 7 entries yields param1
                // to param4, and a row with 3 or fewer entries yields nothing. generalParameter is
                // never cleared, so calling this twice on one instance appends to the list.
                generalParameter.Add((string)GetData("param" + i));
            }            
        }


        /// <summary>
        /// Nullかどうか
        /// </summary>
        /// <returns> Nullかどうか </returns>
        public bool IsNull()
        {
            return questID == QuestID.ID.QUEST_ID_NULL;
        }
        #endregion // 関数

        #region プロパティ( クエスト本体 )
        /// <summary>
        /// 演出背景ID
        /// </summary>
        public string bgID
        {
            // Every indexed getter throws ArgumentOutOfRangeException if the row carried fewer
            // params than the index it reads.
            get { return generalParameter[(int)ID.QUEST_BG_ID]; }
        }


        /// <summary>
        /// クエストアイコンID
        /// </summary>
        public QuestIconID.ID iconID
        {
            // ConvertData is given TYPE_NULL as its fallback value.
            get { return ConvertData<QuestIconID.ID>(generalParameter[(int)ID.QUEST_ICON_ID], QuestIconID.ID.TYPE_NULL); }
        }
        #endregion // プロパティ( クエスト本体 )

        #region プロパティ( クエスト必要アイテム )
        /// <summary>
        /// 入場料のアイテムカテゴリ
        /// </summary>
        public ItemCategoryType.ID admissionItemCate
        {
            get { return ItemCategoryType.NAME_TO_ID(generalParameter[(int)ID.ITEM_CATE]); }
        }


        /// <summary>
        /// 入場料のアイテムID
        /// </summary>
        public string admissionItemIDName
        {
            get { return generalParameter[(int)ID.ITEM_ID]; }
        }


        /// <summary>
        /// 入場料に必要なアイテムの数
        /// </summary>
        public int admissionItemNum
        {
            // The (int) cast unboxes the object returned by Cast, so it succeeds only when that
            // object is a boxed int.
            get { return (int)generalParameter[(int)ID.ITEM_NUM].Cast(); }
        }
        #endregion // プロパティ( クエスト必要アイテム )

        #region プロパティ( クエスト報酬 )
        /// <summary>
        /// 報酬確率IDリスト
        /// </summary>
        public List<string> rewardDropIDList
        {
            // Ignores the ID enum and returns every stored parameter in order. Each access builds
            // a new list.
            get
            {
                List<string> dropIDList = new List<string>();

                for (int i = 0; i < generalParameter.Count; i++)
                {
                    dropIDList.Add((string)generalParameter[i].Cast());
                }

                return dropIDList;
            }
        }

        

        #endregion // プロパティ( クエスト報酬 )

        #region プロパティ( クエストステップ )
        /// <summary>
        /// ステップ数
        /// </summary>
        public int stepNumber
        {
            get { return (int)generalParameter[(int)ID.STEP_NUM].Cast(); }
        }


        /// <summary>
        /// ステップID
        /// </summary>
        public string stepID
        {
            get { return (string)generalParameter[(int)ID.STEP_ID].Cast(); }
        }
        #endregion // プロパティ( クエストステップ )

        #region プロパティ( クエスト情報 )
        /// <summary>
        /// 情報数
        /// </summary>
        public int infoNumber
        {
            get { return (int)generalParameter[(int)ID.INFO_NUM].Cast(); }
        }


        /// <summary>
        /// 情報カテゴリ
        /// </summary>
        public ItemCategoryType.ID infoItemCate
        {
            get { return ItemCategoryType.NAME_TO_ID(generalParameter[(int)ID.INFO_CATE]); }
        }


        /// <summary>
        /// 情報ID名
        /// </summary>
        public string infoItemIDName
        {
            get { return generalParameter[(int)ID.INFO_ID]; }
        }
        #endregion // プロパティ( クエスト情報 )
    }
}
