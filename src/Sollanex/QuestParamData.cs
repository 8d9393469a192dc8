/*
 * Accumulates one quest from several QuestBaseParamData rows. SetData dispatches on dataType.
 * TYPE_PARAM sets the identity, TYPE_REWARD replaces the reward list, and TYPE_ADMISSION_FEE
 * rewrites the admission item. TYPE_STEP and TYPE_INFO each append one entry per row and compare
 * the new count with the row's number, logging a warning on a mismatch. Row order therefore
 * matters: steps keep file order, and warnings show questID only once a TYPE_PARAM row has been
 * applied.
 */
using System.Collections.Generic;


namespace Sollanex
{
    /// <summary>
    /// クエストパラメータデータ
    /// </summary>
    public class QuestParamData : ParamDataBase
    {
        #region プロパティ
        /// <summary>
        /// クエストID
        /// </summary>
        public QuestID.ID questID { get; private set; }
  

        /// <summary>
        /// 演出背景ID
        /// </summary>
        public string bgID { get; private set; }


        /// <summary>
        /// クエストアイコンのID
        /// </summary>
        public QuestIconID.ID iconID { get; private set; }


        /// <summary>
        /// 報酬確率IDリスト
        /// </summary>
        public List<string> rewardDropIDList { get; private set; }


        /// <summary>
        /// 必要アイテムデータ
        /// </summary>
        public ItemData admissionItemData { get; private set; }


        /// <summary>
        /// 情報アイテムリスト
        /// </summary>
        public List<ItemData> infoList { get; private set; }
        

        /// <summary>
        /// ステップIDリスト
        /// </summary>
        public List<string> stepIDList { get; private set; }


        #endregion // プロパティ


        #region 関数
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public QuestParamData()
        {
            questID           = QuestID.ID.QUEST_ID_NULL;
            bgID              = string.Empty;
            iconID            = QuestIconID.ID.TYPE_NULL;
            rewardDropIDList  = new List<string>();
            // Created once and updated through Set; the reference is never reassigned.
            admissionItemData = new ItemData();
            infoList          = new List<ItemData>();
            stepIDList        = new List<string>();
        }

        #region メイン
        /// <summary>
        /// 再み込みパラメータデータにそれぞれのセット関数をわける
        /// </summary>
        /// <param name="_dataPool">セットするデータ</param>
        public void SetData(QuestBaseParamData _dataPool)
        {
            switch (_dataPool.dataType)
            {
                // クエストの基礎データを格納
                case "TYPE_PARAM":
                    // The questID comes from the row itself, so it is set only by a TYPE_PARAM
                    // row.
                    SetQuestData(_dataPool.questID, _dataPool.bgID, _dataPool.iconID);
                    break;

                // クエストの報酬
                case "TYPE_REWARD":
                   // Replaces the reward list rather than merging, so the last TYPE_REWARD row
                   // wins.
                   SetRewardData(_dataPool.rewardDropIDList);
                    break;

                // クエスト入場料
                case "TYPE_ADMISSION_FEE":
                    SetAdmissionData(_dataPool.admissionItemCate, _dataPool.admissionItemIDName, _dataPool.admissionItemNum);
                    break;

                // クエストのステップを登録
                case "TYPE_STEP":
                    SetStepData(_dataPool.stepID, _dataPool.stepNumber);
                    break;

                case "TYPE_INFO":
                    SetInfoData(_dataPool.infoItemCate, _dataPool.infoItemIDName, _dataPool.infoNumber);
                    break;

                // Unrecognised types are ignored without a warning.
                default:
                    break;
            }
        }
        #endregion // メイン

        #region サブ
        /// <summary>
        /// セット用 クエストデータ
        /// </summary>
        /// <param name="_bgID">  画像背景ID     </param>
        /// <param name="_iconID">アイコンID</param>
        private void SetQuestData(QuestID.ID _questID, string _bgID, QuestIconID.ID _iconID)
        {
            questID           = _questID;
            bgID              = _bgID;
            iconID            = _iconID;
        }


        /// <summary>
        /// セット用 クエスト報酬データ
        /// </summary>
        private void SetRewardData(List<string> _idList)
        {
            rewardDropIDList  = new List<string>(_idList);
        }

        
        /// <summary>
        /// セット用 クエスト入場料
        /// </summary>
        /// <param name="_cate">  カテゴリ名      </param>
        /// <param name="_id"  >  ID              </param>
        /// <param name="_number">入場料の数      </param>
        private void SetAdmissionData(ItemCategoryType.ID _cate, string _id, int _number)
        {
            admissionItemData.Set(_cate, _id, _number, 0, 0);
        }

        
        /// <summary>
        /// セット用 クエストステップ
        /// </summary>
        /// <param name="_stepID">  ステップID      </param>
        /// <param name="_number">値数              </param>
        private void SetStepData(string _stepID, int _number)
        {
            // The row's number is compared with the list length after appending, so each row must
            // carry its own 1-based position. Rows numbered 1, 2, 3 pass. If the second row says
            // 3, the warning shows number 3 against a count of 2, but the step is still added.
            stepIDList.Add(_stepID);
            if (stepIDList.Count != _number) PjDebug.LogWarning("Quest ID[ "+questID.ToString()+" ], number[ "+_number.ToString()+" ]!= param[ "+stepIDList.Count.ToString()+" ]");

        }


        /// <summary>
        /// セット用 クエスト情報
        /// </summary>
        /// <param name="_cate">  カテゴリ        </param>
        /// <param name="_id"  >  ID              </param>
        /// <param name="_number">値数              </param>
        private void SetInfoData(ItemCategoryType.ID _cate, string _id, int _number)
        {
            // Every info item has a quantity of 1. The row's number is used only for the position
            // check below, not as an amount.
            ItemData _item = new ItemData(_cate, _id, 1, 0, 0);
            infoList.Add(_item);
            if (infoList.Count!=_number) PjDebug.LogWarning("Quest ID[ "+questID.ToString()+" ], number[ "+_number.ToString()+" ]!= param[ "+infoList.Count.ToString()+" ]");

        }

        #endregion // サブ

        #region 確認
        /// <summary>
        /// Nullかどうか
        /// </summary>
        /// <returns> Nullかどうか </returns>
        public bool IsNull()
        {
            return questID == QuestID.ID.QUEST_ID_NULL;
        }
        #endregion // 確認
        #endregion // 関数
    }
}
