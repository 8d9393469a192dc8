namespace Sollanex {
	/// <summary>
	/// エフェクトの種類(effectParamのtype)。EffectManagerはSS(EffectSS)とUA(EffectUA)を作る
	/// </summary>
	public static class EffectType {
		//定義データ.
		public enum ID {
			/// <summary>
			/// IDX_TO_NAME_TBL holds these names in the same order; keep the two in step.
			/// </summary>
			NULL,		//空白.
			NORMAL,		//プレハブのみ.
			SS,			//SpriteStudioのアニメ.
			UA,			//Animationのアニメ.
		}

		//使用文字列.
		public static readonly string[] IDX_TO_NAME_TBL = new string[] {
			"NULL",
			"NORMAL",
			"SS",
			"UA",
		};

		public static int NAME_TO_IDX( string _name ) {
			return System.Array.IndexOf( IDX_TO_NAME_TBL, _name );
		}
		public static ID NAME_TO_ID( string _name ) {
			int idx = NAME_TO_IDX( _name );
			// An unlisted name gives NULL.
			return ( 0 <= idx ) ? ( SolviVik.EnumUtil.NameToEnum<ID>( _name, ID.NULL ) ) : ( ID.NULL );
		}
	}
}
