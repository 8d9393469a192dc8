/*
 * Loads the achievement JSON through ParamDataManagerBase and splits its single row list into two
 * dictionaries. TYPE_ROOT rows become AcvRootParamData, and TYPE_DATA rows become TrophyParamData.
 * Each trophy row is stamped with the key of the latest root row seen before it, so row order in
 * the JSON decides which root a trophy belongs to. Static accessors return empty data or empty
 * lists when no manager instance exists, and the list accessors copy keys or values into new
 * lists.
 */
namespace Sollanex
{
	//==============================================================================
	// 概要:
	//	アチーブメントパラメータを管理する
	//==============================================================================
	public class TrophyDataManager : SolviVik.ParamDataManagerBase< TrophyDataManager >
	{

		#region private
		/// <summary>
		/// Each value indexes JSON_URL_LIST, and CreateDic casts its index to this type, so the two
		/// must stay aligned.
		/// </summary>
		private enum JSON_URL_TYPE
		{
			TROPHY_PARAM = 0,	// アチーブメントパラメータ
		}
		#endregion

		#region	static

		// JSON のURLを一覧で格納しておく
		private static readonly string[]	JSON_URL_LIST =
											{
												"json/achievementParam",
											};
		#endregion

		#region	private

		private System.Collections.Generic.Dictionary< string, AcvRootParamData >	dicAcvRootParam_ = 
									new System.Collections.Generic.Dictionary< string, AcvRootParamData >();		// アチーブメントルートパラメータ
		private System.Collections.Generic.Dictionary< string, TrophyParamData >	dicTrophyParam_ = 
									new System.Collections.Generic.Dictionary< string, TrophyParamData >();			// アチーブメントパラメータ

		#endregion

		#region	public
		public static AcvRootParamData GetAcvRootParam( string _acvRootID )
		{
			// An empty root with IsNull true. It is returned when no manager exists and used as
			// the SafeGetValue fallback for unknown IDs.
			AcvRootParamData	ret = new AcvRootParamData();

			TrophyDataManager Manager = SolviVik.ParamDataManagerBase< TrophyDataManager >.instance;
			if ( null == Manager ) { return ret; }
			
			ret = 	PjDictionaryExtension.SafeGetValue( Manager.dicAcvRootParam_, _acvRootID, ret );
			return ret;
		}
		public static System.Collections.Generic.List< string >	GetAllAcvRootID()
		{
			System.Collections.Generic.List< string > ret = new System.Collections.Generic.List< string >();

			TrophyDataManager Manager = SolviVik.ParamDataManagerBase< TrophyDataManager >.instance;
			if ( null != Manager )
			{
				ret = new System.Collections.Generic.List< string >( Manager.dicAcvRootParam_.Keys );
			}

			return ret;
		}
		public static System.Collections.Generic.List< AcvRootParamData >	GetAllAcvRootParam()
		{
			System.Collections.Generic.List< AcvRootParamData > ret = new System.Collections.Generic.List< AcvRootParamData >();

			TrophyDataManager Manager = SolviVik.ParamDataManagerBase< TrophyDataManager >.instance;
			if ( null != Manager )
			{
				// The new list holds references to the stored AcvRootParamData objects, since that
				// type is a class.
				ret = new System.Collections.Generic.List< AcvRootParamData >( Manager.dicAcvRootParam_.Values );
			}

			return ret;
		}

		public static TrophyParamData GetTrophyParam( string _trophyID )
		{
			TrophyParamData	ret = new TrophyParamData();

			TrophyDataManager Manager = SolviVik.ParamDataManagerBase< TrophyDataManager >.instance;
			if ( null == Manager ) { return ret; }
			
			return PjDictionaryExtension.SafeGetValue( Manager.dicTrophyParam_, _trophyID, ret );
		}
		public static System.Collections.Generic.List< string >	GetAllTrophyID()
		{
			System.Collections.Generic.List< string > ret = new System.Collections.Generic.List< string >();

			TrophyDataManager Manager = SolviVik.ParamDataManagerBase< TrophyDataManager >.instance;
			if ( null != Manager )
			{
				ret = new System.Collections.Generic.List< string >( Manager.dicTrophyParam_.Keys );
			}

			return ret;
		}
		public static System.Collections.Generic.List< TrophyParamData >	GetAllTrophyParam()
		{
			System.Collections.Generic.List< TrophyParamData > ret = new System.Collections.Generic.List< TrophyParamData >();

			TrophyDataManager Manager = SolviVik.ParamDataManagerBase< TrophyDataManager >.instance;
			if ( null != Manager )
			{
				ret = new System.Collections.Generic.List< TrophyParamData >( Manager.dicTrophyParam_.Values );
			}

			return ret;
		}
		#endregion

		#region	protected
		protected override void		CreateDic( int _idx, System.Collections.Generic.List< object > _listJson )
		{
			switch( ( JSON_URL_TYPE )_idx )
			{
			case	JSON_URL_TYPE.TROPHY_PARAM:
				{
					CreateParamData( dicAcvRootParam_, dicTrophyParam_, _listJson );
				}
				break;
			}
		}
		#endregion	// protected
		
		#region	private
		private void CreateParamData( System.Collections.Generic.Dictionary< string, AcvRootParamData > _dicAcvParam,
									  System.Collections.Generic.Dictionary< string, TrophyParamData > _dicTroParam,
									  System.Collections.Generic.List< object > _listJson )
		{
			// Both tables are cleared before parsing, so each call rebuilds them rather than
			// adding to earlier data.
			_dicAcvParam.Clear();		// クリア
			_dicTroParam.Clear();		// クリア

			// Trophy rows that appear before any TYPE_ROOT row get an empty cond.
			string cond = string.Empty;

			foreach( object o in _listJson )
			{
				System.Collections.Generic.Dictionary< string, object > dic = CastJsonDic( o );
				string dataType  = ( string )PjDictionaryExtension.SafeGetObjectValue( dic, "dataType" );

				// Rows whose dataType is neither TYPE_ROOT nor TYPE_DATA are skipped and leave
				// cond unchanged.
				switch( dataType )
				{
				case	"TYPE_ROOT":
					{
						AcvRootParamData acvParam = new AcvRootParamData();
						acvParam.SetByObject( dic );

						PjDictionaryExtension.SafeAdd( _dicAcvParam, acvParam.GetKey(), acvParam );
						// cond is the root's acvRootID, taken from its achievementID cell.
						cond = acvParam.GetKey();	// 判定IDをセット
					}
					break;
				case	"TYPE_DATA":
					{
						TrophyParamData troParam = new TrophyParamData();
						troParam.SetByObject( dic );
						// Assigned after SetByObject so that the current root key is the value
						// that remains.
						troParam.cond = cond;

						PjDictionaryExtension.SafeAdd( _dicTroParam, troParam.GetKey(), troParam );
					}
					break;
				}
			}
		}
		#endregion	// private
		
		#region	protected override
		protected override string[] GetURL()
		{
			return JSON_URL_LIST;
		}
		#endregion	// protected override
	}
}
