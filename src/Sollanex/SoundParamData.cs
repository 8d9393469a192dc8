using System;
using System.Collections.Generic;
using SolviVik;

namespace Sollanex
{
	/// <summary>
	/// サウンドパラメータデータ
	/// </summary>
	public class SoundParamData : ParamDataBase2<SoundID.ID>
	{
	    /// <summary>
		/// コンストラクタ
		/// </summary>
		public SoundParamData() : base()
		{
			Init();
		}


		/// <summary>
		/// 初期値セット
		/// </summary>
		public override void Init()
		{
			soundID    = SoundID.ID.SOUND_ID_NULL;
			// -1 matches neither isBGM (0) nor isSE (1).
			type       = - 1;
			volume     = 0;
			isLoop     = false;
			filename   = string.Empty;
		}
		
		
        /// <summary>
		/// この型に変換
		/// </summary>
		/// <param name="_obj">JSONで格納された辞書</param>
        public override void SetByObject( Dictionary<string, Object> _obj )
        {
			Init();
            soundID     = _obj.SafeGetObjectEnum( "name"	, soundID );
			type        = (int) _obj.SafeGetObjectValue( "type" );
			// The JSON stores percent; for example 80 becomes 0.8. The value is clamped to 0..1,
			// so 150 becomes 1.0.
			volume      = (float)_obj.SafeGetObjectValue( "vol" ) / 100.0f; // json入力の時はパーセントで行う。
			volume      = UnityEngine.Mathf.Clamp01( volume );
			isLoop      =  (bool)_obj.SafeGetObjectValue( "loop" );
			filename    = (string)_obj.SafeGetObjectValue( "filename" );
        }

		/// <summary>
		/// ハッシュの鍵
		/// </summary>
		public override SoundID.ID GetKey() { return soundID; }


		/// <summary>
		/// ヌルかどうか
		/// </summary>
		/// <returns>  ヌルかどうか</returns>
		public override bool IsNull() { return soundID.Equals( SoundID.ID.SOUND_ID_NULL ); }


		/// <summary>
        /// サウンドIDの登録
        /// </summary>
		public SoundID.ID soundID{ get; private set;}


		/// <summary>
        /// サウンドタイプの登録(0はBGM , 1はSE)
        /// </summary>
		public int type{ get; private set;}


		/// <summary>
        /// ボリュメの登録
        /// </summary>
		public float volume{ get; private set;}


		/// <summary>
        /// ループかどうか
        /// </summary>
		public bool isLoop{ get; private set;}


		/// <summary>
        /// ファイル名称
        /// </summary>
		public string filename{ get; private set;}

        /// <summary>
        /// Bgmならtrue
        /// </summary>
        public bool isBGM{ get{ return ( 0==type );} }

        /// <summary>
        /// SEならtrue
        /// </summary>
        public bool isSE{ get{ return ( 1==type );} }
	}
}
