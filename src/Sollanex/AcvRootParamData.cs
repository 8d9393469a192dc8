/*
 * Holds one achievement root read from a JSON row. SetByObject resets every field through Init and
 * then copies the achievementID, checkType and firstTrophyID cells, passing TYPE_CUMULATIVE as the
 * check-type fallback. GetKey hands out the root ID, which TrophyDataManager uses as its
 * dictionary key.
 */
namespace Sollanex
{
	public class AcvRootParamData : SolviVik.ParamDataBase2< string >
	{
		#region	public
		public AcvRootParamData()
		{
			Init();
		}
		// 初期化
		public override void	Init()
		{
			acvRootID	= string.Empty;
			checkType 	= AcvCheckType.ID.TYPE_CUMULATIVE;
			firstTrophyID = string.Empty;
		}
		// 値設定
		public override void	SetByObject( System.Collections.Generic.Dictionary< string, object > _obj )
		{
			Init();

			acvRootID  			= ( string )PjDictionaryExtension.SafeGetObjectValue( _obj, "achievementID" );
			checkType			= PjDictionaryExtension.SafeGetObjectEnum<AcvCheckType.ID>( _obj, "checkType", AcvCheckType.ID.TYPE_CUMULATIVE );
			firstTrophyID		= ( string )PjDictionaryExtension.SafeGetObjectValue( _obj, "firstTrophyID" );
		}
		// キー取得
		public override string	GetKey()
		{
			return acvRootID;
		}
		// nullか
		public override bool	IsNull()
		{
			// A null or empty root ID, as Init leaves it, marks the entry as absent.
			return string.IsNullOrEmpty( acvRootID );
		}

		public string				acvRootID		{ get; private set; }		// アチーブルートID
		public AcvCheckType.ID		checkType 		{ get; private set; }		// バリフィケーション方法
		public string				firstTrophyID	{ get; private set; }		// ファーストトロフィーID

		#endregion

	}
}
