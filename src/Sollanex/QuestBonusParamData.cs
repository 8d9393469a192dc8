/*
 * Holds one quest bonus. SetData fills every field in a single call, deriving the display name
 * from the bonus type. Until SetData runs, rewardItem is null and extendedData is empty.
 */
using System.Collections.Generic;
using SolviVik;


namespace Sollanex
{
	/// <summary>
	/// クエストボーナスパラメータデータ
	/// </summary>
	public class QuestBonusParamData : ParamDataBase
	{
		#region プロパティ
        /// <summary>
        /// ボーナス表示名
        /// </summary>
        public string name { get; private set; }


        /// <summary>
        /// ボーナスの種類
        /// </summary>
        public QuestBonusType.ID bonusID { get; private set; }


        /// <summary>
        /// 報酬アイテム
        /// </summary>
        public ItemData rewardItem { get; private set; }


        /// <summary>
        /// ボーナス条件計算用データ
        /// </summary>
        public List<string> extendedData { get; private set; }
		#endregion // プロパティ


		#region 関数
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public QuestBonusParamData()
		{
            name         = string.Empty;
            bonusID      = QuestBonusType.ID.QUEST_BONUS_TYPE_NULL;
            rewardItem   = null;
            // The list starts empty rather than null, so readers can enumerate it before SetData
            // is called.
            extendedData = new List<string>();
		}


        /// <summary>
        /// データセット
        /// </summary>
        /// <param name="_bonusID">ボーナスの種類</param>
        /// <param name="_reward">報酬アイテム</param>
        /// <param name="_extendedDataList">ボーナス条件計算用データ</param>
        public void SetData(QuestBonusType.ID _bonusID, ItemData _reward, List<string> _extendedDataList)
        {
            // The name is derived from the bonus type; the caller cannot supply it.
            name       = QuestBonusType.ID_TO_MSGID(_bonusID);
            bonusID      = _bonusID;
            rewardItem   = _reward;
            // The list is copied, so later edits to the caller's list do not reach this bonus. A
            // null list throws ArgumentNullException here.
            extendedData = new List<string>(_extendedDataList);
        }
		#endregion // 関数
	}
}
