using UnityEngine;

namespace SolviVik
{
	/// <summary>
	/// システムカラー. Colours for texts, and NGUI's inline colour tag "[rrggbb]" (closed by "[-]").
	/// </summary>
	public static class SysColor
	{
		//定義データ.
		public enum TYPE
		{
			RED,					//赤.
			GREEN,					//緑.
			BLACK,					//黒.
			CARD_STAT_LV_LIMIT,		//カードのレベル上限.
			CARD_STAT_CT,			//カードのCT.
		}

		//色(enum順).
		private static readonly Color32[] TYPE_TO_COL_TBL = new Color32[]
		{
			new Color32( 255,   0,   0, 255 ),
			new Color32(   0, 255,   0, 255 ),
			new Color32(   0,   0,   0, 255 ),
			new Color32( 255, 128,   0, 255 ),
			new Color32(   0, 160, 255, 255 ),
		};

		public static Color32 GetCol( TYPE _type )
		{
			return TYPE_TO_COL_TBL[(int)_type];
		}

		/// <summary>
		/// Example: red gives "[ff0000]".
		/// </summary>
		public static string GetTextRGB( Color32 _col )
		{
			return "[" + _col.r.ToString( "x2" ) + _col.g.ToString( "x2" ) + _col.b.ToString( "x2" ) + "]";
		}

		public static string GetTextRGB( TYPE _type )
		{
			return GetTextRGB( GetCol( _type ) );
		}
	}
}
