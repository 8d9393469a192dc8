using System;
using System.Collections.Generic;
using SolviVik;


namespace Sollanex
{
	/// <summary>
	/// クエストステップパラメータデータ
	/// </summary>
	public class QuestStepParamData : ParamDataBase
	{
		#region プロパティ
        /// <summary>
        /// ステップID
        /// </summary>
        public string stepID { get; private set; }


        /// <summary>
        /// ステップの種類
        /// </summary>
        public StepType.ID stepType { get; private set; }


        /// <summary>
        /// パラメータID（種類に応じて扱いを変える）
        /// </summary>
        public string paramID { get; private set; }


        /// <summary>
        /// 報酬
        /// </summary>
        public string rewardID { get; private set; }


        /// <summary>
        /// 戦闘BGM
        /// </summary>
        public SoundID.ID btlBgmID { get; private set; }
		#endregion // プロパティ


		#region 関数
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public QuestStepParamData()
		{
            stepID   = string.Empty;
            stepType = StepType.ID.STEP_TYPE_NULL;
            paramID  = string.Empty;
            rewardID = string.Empty;
            btlBgmID = SoundID.ID.SOUND_ID_NULL;
		}


        /// <summary>
		/// この型に変換
		/// </summary>
		/// <param name="_obj">変換対象のデータ</param>
        public override void SetByObject(Dictionary<string, Object> _obj)
        {
            dic          = _obj;
            stepID       = (string)GetData("stepID");
            // Keeps STEP_TYPE_NULL when the field is missing or unreadable.
            stepType     = GetData<StepType.ID>("stepType", stepType);
            paramID      = (string)GetData("paramID");
            rewardID     = (string)GetData("rewardID");
            // An empty string leaves btlBgmID as SOUND_ID_NULL.
            if ((string)GetData("btlBgmID") != string.Empty)
            {
                btlBgmID = SoundID.NAME_TO_ID((string)GetData("btlBgmID"));
            }
        }


        /// <summary>
        /// Nullかどうか
        /// </summary>
        /// <returns> Nullかどうか </returns>
        public bool IsNull()
        {
            // A step with an empty ID counts as null.
            return 0 >= stepID.Length;
        }


        /// <summary>
        /// ボスかどうか
        /// </summary>
        /// <returns> ボスかどうか </returns>
        public bool IsBossStep()
        {
            // Uses paramID as the key into EnemyManager, so a battle step's paramID must name an enemy
            // bundle.
            return EnemyManager.GetEnemyBundle(paramID).IsBoss();
        }
		#endregion // 関数
	}
}
