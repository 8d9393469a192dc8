/*
 * Keeps summon parameters loaded from one JSON resource through ParamDataManagerBase, keyed by
 * summon ID. GetURL supplies the resource list, and CreateDic turns the parsed rows into the
 * dictionary. The static accessors fall back to empty results when no manager instance exists.
 */
namespace Sollanex
{
	//==============================================================================
	// 概要:
	//	ガシャパラメータを管理する
	//==============================================================================
	public class SummonDataManager : SolviVik.ParamDataManagerBase< SummonDataManager >
	{

		#region private
		/// <summary>
		/// Each value is a position in JSON_URL_LIST, so the index cast in CreateDic only works
		/// while the two stay aligned.
		/// </summary>
		private enum JSON_URL_TYPE
		{
			SUMMON_PARAM = 0,	// ガシャパラメータ
		}
		#endregion

		#region	static

		// JSON のURLを一覧で格納しておく
		private static readonly string[]	JSON_URL_LIST =
											{
												"json/summonParam",
											};
		#endregion

		#region	private

		private System.Collections.Generic.Dictionary< string, SummonParamData >	dicSummonParam_ = 
									new System.Collections.Generic.Dictionary< string, SummonParamData >();		// ガシャパラメータ

		#endregion

		#region	public
		public static SummonParamData GetSummonParam( string _summonID )
		{
			// An empty entry with IsNull true. It is returned when no manager exists, and it is
			// passed to SafeGetValue as the fallback for unknown IDs.
			SummonParamData	ret = new SummonParamData();

			SummonDataManager Manager = SolviVik.ParamDataManagerBase< SummonDataManager >.instance;
			if ( null == Manager ) { return ret; }

			ret = PjDictionaryExtension.SafeGetValue( Manager.dicSummonParam_, _summonID, ret );
			return ret;
		}
		public static bool	GetSummonParam( string _summonID, ref SummonParamData _ret )
		{
			_ret = GetSummonParam( _summonID );
			// True only when the returned entry has a non-empty summon ID.
			return !_ret.IsNull();
		}

		public static System.Collections.Generic.List< string >	GetSummonIDList()
		{
			System.Collections.Generic.List< string >	ret = new System.Collections.Generic.List< string >();

			SummonDataManager Manager = SolviVik.ParamDataManagerBase< SummonDataManager >.instance;
			if ( null == Manager ) { return ret; }

			// Copies the keys, then drops the tutorial summon. Remove does nothing when that key
			// is absent.
			ret = new System.Collections.Generic.List< string >( Manager.dicSummonParam_.Keys );
			ret.Remove( "SMN_ID_TUTORIAL_01" );

			return ret;
		}

		
		public static System.Collections.Generic.List< string >	GetTutoSummonIDList()
		{
			System.Collections.Generic.List< string >	ret = new System.Collections.Generic.List< string >();

			SummonDataManager Manager = SolviVik.ParamDataManagerBase< SummonDataManager >.instance;
			if ( null == Manager ) { return ret; }
			
			foreach( var p in Manager.dicSummonParam_ )
			{
				// Keeps dictionary enumeration order among the entries flagged for the tutorial
				// list.
				if ( p.Value.isDispTut ) { ret.Add( p.Key ); }
			}
			
			return ret;
		}
		#endregion

		#region	protected
		protected override void		CreateDic( int _idx, System.Collections.Generic.List< object > _listJson )
		{
			switch( ( JSON_URL_TYPE )_idx )
			{
			case	JSON_URL_TYPE.SUMMON_PARAM:
				{
					CreateParamData( dicSummonParam_, _listJson );
				}
				break;
			}
		}
		[System.Diagnostics.ConditionalAttribute( "ENABLE_VERIFY_DIC" )]
		private void	VerifyDic( System.Collections.Generic.Dictionary< string, SummonParamData > _dic )
		{
		}
		#endregion	// protected

		#region	protected override
		protected override string[] GetURL()
		{
			return JSON_URL_LIST;
		}
		#endregion	// protected override
	}
}
