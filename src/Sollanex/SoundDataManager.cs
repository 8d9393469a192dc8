/*
 * Loads the single sound table through ParamDataManagerBase and serves SoundParamData by SoundID.
 * GetURL returns one path, and CreateDic maps index 0 into dicSoundParam_ through CreateParamData.
 * GetSoundParam never returns null: a missing manager or an unknown ID yields a default object
 * whose soundID is SOUND_ID_NULL.
 */
using SolviVik;
using System.Collections.Generic;
using UnityEngine;

namespace Sollanex
{
    /// <summary>
	/// サウンドプログラム管理マネージャー
	/// </summary>
	public class SoundDataManager : ParamDataManagerBase<SoundDataManager>
	{
		#region 定義（列挙型）
		/// <summary>
		/// JSONURL種類
		/// </summary>
		private enum JSON_URL_TYPE
		{
			/// <summary>
			/// This is the only member, so it must stay at 0 to match the single path in
			/// JSON_URL_LIST.
			/// </summary>
			SOUND_PARAM  = 0 ,    // サウンド型
		}
        #endregion // 定義（列挙型）

		#region フィールド
        /// <summary>
		/// サウンドパラメータ
		/// </summary>
        private Dictionary<SoundID.ID, SoundParamData> dicSoundParam_ = new Dictionary<SoundID.ID, SoundParamData>();
		#endregion //フィールド

		#region 関数

		private static readonly string[] JSON_URL_LIST =
		{
			"json/soundParam"
		};

        /// <summary>
		/// サウンドパラメータを取得
		/// </summary>
		public static SoundParamData GetSoundParam( SoundID.ID _soundID )
		{
			// The default object has SOUND_ID_NULL, so it reports IsNull as true and serves as the
			// fallback for a missing key.
			var ret   = new SoundParamData();
			var inst  = SoundDataManager.instance;
			if ( null == inst ) return ret;

			ret       = inst.dicSoundParam_.SafeGetValue( _soundID, ret );
			return ret;
		}


		/// <summary>
		/// サウンドパラメータを取得
		/// </summary>
		public static bool GetSoundParam( SoundID.ID _soundID, ref SoundParamData _ret )
		{
			_ret      = GetSoundParam( _soundID );
			// Returns false both when the manager is absent and when the ID has no entry.
			return ! _ret.IsNull();
		}

		/// <summary>
		/// 辞書生成処理
		/// </summary>
		/// <param name="_idx">JSON_URL_TYPEキャスト前</param>
		/// <param name="_listJson">辞書化配列</param>
		protected override void CreateDic( int _idx, List<object> _listJson )
		{
			var type = (JSON_URL_TYPE) _idx;
			switch ( type ) {
				// Any other index is ignored.
				case JSON_URL_TYPE.SOUND_PARAM:	CreateParamData ( dicSoundParam_ , _listJson );  break;
			}
		}

		/// <summary>
		/// 辞書のキー漏れを確認する
		/// </summary>
		[System.Diagnostics.Conditional( "ENABLE_VERIFY_DIC" )]
		private void VerifyDic( Dictionary<SoundID.ID, SoundParamData> _dic ) {}

		/// <summary>
		/// 各JSONリストのURL
		/// </summary>
		protected override string[] GetURL() { return JSON_URL_LIST; }
		#endregion // 関数
	}
}
