/*
 * Holds one summon entry read from a JSON row. SetByObject resets every field through Init and
 * then copies each cell. It packs the cost category, ID and count into costItem, which the
 * costItemCate, costItemID and costNum properties read back. The text properties turn the stored
 * message IDs into system-type message text, and give an empty string until MsgManager reports
 * that its loading is complete.
 */
namespace Sollanex
{
	public class SummonParamData : SolviVik.ParamDataBase2< string >
	{
		#region	public
		public SummonParamData()
		{
			// costItem must exist before Init runs, because Init calls costItem.Init() and would
			// otherwise dereference null.
			costItem = new ItemData();

			Init();
		}
		// 初期化
		public override void		Init()
		{
			summonID	= string.Empty;
			priority	= 0;
			type		= SummonType.ID.TYPE_NULL;
			dropID		= string.Empty;
			eventID		= string.Empty;
			acvRootID	= string.Empty;
			isDispTut	= false;
			costItem.Init();
			prefabType			= SummonPrefabType.ID.NULL;
			prefabName			= string.Empty;
			prefabImgName		= string.Empty;
			nameMsgID			= string.Empty;
			textMsgID			= string.Empty;
			textCostMsgID		= string.Empty;
			textRateUpMsgID		= string.Empty;
		}
		// 値設定
		public override void		SetByObject( System.Collections.Generic.Dictionary< string, object > _obj )
		{
			// Resetting first keeps values from an earlier call from surviving in fields this row
			// leaves out.
			Init();

			summonID		= ( string )PjDictionaryExtension.SafeGetObjectValue( _obj, "smnID" );
			priority		= ( int )PjDictionaryExtension.SafeGetObjectValue( _obj, "priority" );
			// type and prefabType pass their just-reset Init values, TYPE_NULL and NULL, as the
			// fallback for the enum read.
			type			= PjDictionaryExtension.SafeGetObjectEnum<SummonType.ID>( _obj, "type", type );
			dropID			= ( string )PjDictionaryExtension.SafeGetObjectValue( _obj, "dropID" );
			eventID			= ( string )PjDictionaryExtension.SafeGetObjectValue( _obj, "eventTimeID" );
			// This is the same achievementID cell that AcvRootParamData reads as its key.
			acvRootID		= ( string )PjDictionaryExtension.SafeGetObjectValue( _obj, "achievementID" );
			isDispTut		= ( bool )PjDictionaryExtension.SafeGetObjectValue( _obj, "isDispTut" );

			// The cost cells are read into locals first, then written together into costItem with
			// both trailing arguments set to zero.
			ItemCategoryType.ID		itemCate = PjDictionaryExtension.SafeGetObjectEnum<ItemCategoryType.ID>( _obj, "costItemCate", ItemCategoryType.ID.CATE_NULL );
			string				itemID	= ( string )PjDictionaryExtension.SafeGetObjectValue( _obj, "costItemID" );
			int					itemNum	= ( int )PjDictionaryExtension.SafeGetObjectValue( _obj, "costNum" );
			costItem.Set( itemCate, itemID, itemNum, 0, 0 );

			prefabType  		= PjDictionaryExtension.SafeGetObjectEnum<SummonPrefabType.ID>( _obj, "prefabType", prefabType );
			prefabName			= ( string )PjDictionaryExtension.SafeGetObjectValue( _obj, "prefabName" );
			prefabImgName  	= ( string )PjDictionaryExtension.SafeGetObjectValue( _obj, "prefabImgName" );
			nameMsgID			= ( string )PjDictionaryExtension.SafeGetObjectValue( _obj, "name" );
			textMsgID			= ( string )PjDictionaryExtension.SafeGetObjectValue( _obj, "text" );
			textCostMsgID		= ( string )PjDictionaryExtension.SafeGetObjectValue( _obj, "textCost" );
			textRateUpMsgID		= ( string )PjDictionaryExtension.SafeGetObjectValue( _obj, "textRateUp" );
		}
		// キー取得
		public override string			GetKey()
		{
			return summonID;
		}
		// nullか
		public override bool		IsNull()
		{
			// A null or empty summon ID, as Init leaves it, marks an absent entry.
			return string.IsNullOrEmpty( summonID );
		}

		public string		summonID	{ get; private set; }				// ガシャID
		public int			priority	{ get; private set; }				// 表示優先度
		public SummonType.ID	type	{ get; private set; }				// ガチャの種類
		public string		dropID		{ get; private set; }				// 排出リストID
		public string		eventID		{ get; private set; }				// 開催期間ID
		public string		acvRootID	{ get; private set; }				// アチーブルートID
		public bool			isDispTut	{ get; private set; }				// チュートリアル時抽選先一覧に表示するか
		public ItemData		costItem	{ get; private set; }				// コストとなるアイテム
		public ItemCategoryType.ID	costItemCate	{ get { return costItem.cate; } }	// アイテムのカテゴリー
		public string		costItemID	{ get { return costItem.idName; } }	// アイテムのID
		public int			costNum		{ get { return costItem.num; } }	// アイテムの数
		public SummonPrefabType.ID	prefabType	{ get; private set; }		// 抽選演出プレハブタイプ（背景シーン）
		public string		prefabName	{ get; private set; }				// 抽選演出プレハブ名（本体シーン）
		public string		prefabImgName	{ get; private set; }			// 抽選演出プレハブ名（背景CRI）
		public string		nameMsgID	{ get; private set; }				// ガシャ名テキストのID
		public string		textMsgID	{ get; private set; }				// 説明テキストのID
		public string		textCostMsgID	{ get; private set; }			// コストテキストのID
		public string		textRateUpMsgID	{ get; private set; }			// 抽選レートテキストのID

		public string		name
		{
			get { return ( SolviVik.ParamDataManagerBase< SolviVik.MsgManager >.IsComplete() )?
							SolviVik.MsgManager.GetText( nameMsgID, MsgType.ID.MSG_TYPE_SYSTEM ): string.Empty; }
		}
		public string		text
		{
			get { return ( SolviVik.ParamDataManagerBase< SolviVik.MsgManager >.IsComplete() )?
							SolviVik.MsgManager.GetText( textMsgID, MsgType.ID.MSG_TYPE_SYSTEM ): string.Empty; }
		}
		public string		textCost
		{
			get {
				string ret = ( SolviVik.ParamDataManagerBase< SolviVik.MsgManager >.IsComplete() )?
							SolviVik.MsgManager.GetText( textCostMsgID, MsgType.ID.MSG_TYPE_SYSTEM ): string.Empty;

				// The cost item's card name is substituted into the message through ReplaceName.
				// This happens even when the message lookup was skipped and ret is empty.
				ret = SolviVik.MsgManager.ReplaceName( ret, new string[] { ItemManager.GetCardName ( costItemCate, costItemID ) } );

				return ret;
			}
		}
		public string		textRateUp
		{
			get { return ( SolviVik.ParamDataManagerBase< SolviVik.MsgManager >.IsComplete() )?
							SolviVik.MsgManager.GetText( textRateUpMsgID, MsgType.ID.MSG_TYPE_SYSTEM ): string.Empty; }
		}
		#endregion

	}
}
