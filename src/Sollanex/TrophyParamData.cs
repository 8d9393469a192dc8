/*
 * Holds one trophy record from master data: SetByObject clears the record through Init and then
 * fills it from a dictionary of field values, and GetKey and IsNull treat the trophy ID as the
 * record's key. Title, condition text and comment are stored only as message IDs; their text is
 * fetched from MsgManager each time the property is read, and is string.Empty until
 * MsgManager.IsComplete() returns true. The two reward ItemData objects are created once in the
 * constructor and then reset or refilled in place, never replaced.
 */
namespace Sollanex {
	// Trophyマスターデータ.
	public class TrophyParamData : SolviVik.ParamDataBase2<string> {
		//----------------------------------------------.
		//Property.
		//----------------------------------------------.
		//Trophyパラメータ.
		//トロフィーID.
		public string trophyID { get; private set; }
		//優先度.
		public int    priority { get; private set; }
		//チュートリアルトロフィーフラグ.
		public bool   isTutor  { get; private set; }
		//次のトロフィーID.
		public string nextTrophyID { get; private set; }
		//条件回数.
		public int condCnt { get; private set; }
		//ツリー状.
		public string relationAcvRootID { get; private set; }
		//報酬.
		public ItemData itemReward    { get; private set; }
		public ItemData itemSubReward { get; private set; }

		//報酬.
		public string rewardName {
			// Computed on every read from itemReward's current category and ID, so it follows the
			// latest SetByObject.
			get { return ItemManager.GetCardName(this.itemReward.cate, this.itemReward.idName); }
		}
		public string subRewardName {
			get { return ItemManager.GetCardName(this.itemSubReward.cate, this.itemSubReward.idName); }
		}

		//タイトルメッセージID.
		public string titleMsgID { get; private set; }
		//タイトル.
		public string title { get { return SolviVik.MsgManager.IsComplete() ? SolviVik.MsgManager.GetText(this.titleMsgID, MsgType.ID.MSG_TYPE_GAME) : string.Empty; } }

		//条件文メッセージID.
		public string condTextMsgID { get; private set; }
		//条件文.
		public string condText { get { return SolviVik.MsgManager.IsComplete() ? SolviVik.MsgManager.GetText(this.condTextMsgID, MsgType.ID.MSG_TYPE_GAME) : string.Empty; } }

		//コメントメッセージID.
		public string commentMsgID { get; private set; }
		//コメント.
		public string comment { get { return SolviVik.MsgManager.IsComplete() ? SolviVik.MsgManager.GetText(this.commentMsgID, MsgType.ID.MSG_TYPE_GAME) : string.Empty; } }

		//条件表示用ステータスラベル.
		public string cond { get; set; }

		//----------------------------------------------.
		//Method.
		//----------------------------------------------.
		public TrophyParamData() {
			// Both items must exist before Init runs, because Init calls their Init methods and
			// would hit null references otherwise.
			this.itemReward    = new ItemData();
			this.itemSubReward = new ItemData();

			this.Init();
		}

		//初期化.
		public override void Init() {
			this.trophyID          = string.Empty;
			this.priority          = -1;
			this.isTutor           = false;
			this.nextTrophyID      = string.Empty;
			this.condCnt           =  0;
			// cond is the only property SetByObject does not read from the dictionary, so Init is
			// what clears a label left from earlier use.
			this.cond              = string.Empty;
			this.relationAcvRootID = string.Empty;
			this.itemReward.Init();
			this.itemSubReward.Init();

			this.titleMsgID   = string.Empty;
			this.condTextMsgID = string.Empty;
			this.commentMsgID = string.Empty;
		}

		// 設定処理.
		public override void SetByObject( System.Collections.Generic.Dictionary<string, object> _obj ) {
			this.Init();

			// Dictionary keys differ from property names: "achievementID" fills trophyID,
			// "threshold" fills condCnt and "relationAchievementID" fills relationAcvRootID.
			this.trophyID          = (string)_obj.SafeGetObjectValue( "achievementID" );
			// These are unboxing casts: if SafeGetObjectValue returns null or a value boxed as
			// another type, such as long, the cast throws; string casts instead let null through,
			// which IsNull treats like an empty ID.
			this.priority          = (int   )_obj.SafeGetObjectValue( "priority" );
			this.isTutor           = (bool  )_obj.SafeGetObjectValue( "isTutor" );
			this.nextTrophyID      = (string)_obj.SafeGetObjectValue( "nextAchievementID" );
			this.condCnt           = (int   )_obj.SafeGetObjectValue( "threshold" );
			this.relationAcvRootID = (string)_obj.SafeGetObjectValue( "relationAchievementID" );

			this.titleMsgID    = (string)_obj.SafeGetObjectValue( "title" );
			this.condTextMsgID = (string)_obj.SafeGetObjectValue( "condText" );
			this.commentMsgID  = (string)_obj.SafeGetObjectValue( "comment" );

			{
				// The category comes through SafeGetObjectEnum with CATE_NULL as the fallback,
				// while the ID and count go through the same casts as above.
				ItemCategoryType.ID       cate   = _obj.SafeGetObjectEnum<ItemCategoryType.ID>( "rewardCate", ItemCategoryType.ID.CATE_NULL );
				string                    idName = (string)_obj.SafeGetObjectValue( "rewardItemID"  );
				int                       num    = (int   )_obj.SafeGetObjectValue( "rewardNum" );
				this.itemReward.Set( cate, idName, num, 0, 0 );
			}

			{
				ItemCategoryType.ID       cate   = _obj.SafeGetObjectEnum<ItemCategoryType.ID>( "subRewardCate", ItemCategoryType.ID.CATE_NULL );
				string                    idName = (string)_obj.SafeGetObjectValue( "subRewardItemID"  );
				int                       num    = (int   )_obj.SafeGetObjectValue( "subRewardNum" );
				this.itemSubReward.Set( cate, idName, num, 0, 0 );
			}
		}

		//キーデータを取得.
		public override string GetKey() { return this.trophyID; }

		//中身が空かどうか.
		public override bool IsNull() { return string.IsNullOrEmpty( this.trophyID ); }
	}
}
