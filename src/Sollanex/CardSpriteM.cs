/*
 * Medium card or item image. The Create overloads make a UI-layer GameObject, parent it when a
 * parent is given, add this component and pass the data to the base setters, which load the image
 * over later frames. The overrides supply the medium frame prefab, an atlas path built from the
 * medium image file, and a 260×325 widget size.
 */
using UnityEngine;

//----------------------------------------------
/// <summary>
/// カードスプライト(Mサイズ)
/// NGUI + ResourceManager
/// </summary>
//----------------------------------------------
namespace Sollanex
{
	public class CardSpriteM : CardSpriteBase
	{
		//フレームファイル
		private static readonly string FRAME_FILE_M = "Prefab/card/PH_cardflame.prefab";
		//ウィジットサイズ
		private static readonly int WIDTH_M = 260;
		private static readonly int HEIGHT_M = 325;

		/// <summary>
		/// カードスプライトの作成
		/// </summary>
		public static CardSpriteM Create( GameObject _goParent, string _id, ItemCategoryType.ID _cate, int _breakeCnt )
		{
			CardSpriteM cs = Create_( _goParent );
			cs.Set( _id, _cate, _breakeCnt );
			return cs;
		}
		public static CardSpriteM Create( GameObject _goParent, CardWork_Base _cwb )
		{
			CardSpriteM cs = Create_( _goParent );
			cs.SetCardWork( _cwb );
			return cs;
		}
		/// <summary>
		/// Unlike the small version, this overload has no default break count, so callers must pass
		/// one.
		/// </summary>
		public static CardSpriteM Create( GameObject _goParent, ItemData _item, int _breakCnt )
		{
			CardSpriteM cs = Create_( _goParent );
			cs.SetItemData( _item, _breakCnt );
			return cs;
		}
		private static CardSpriteM Create_( GameObject _goParent )
		{
			// The GameObject is named after the full type name of this class.
			GameObject go = new GameObject( typeof( CardSpriteM ).FullName );
			go.layer = LayerName.UI;
			if( null != _goParent ){ _goParent.transform.SafeAddChild( go ); }

			return go.AddComponent<CardSpriteM>();
		}

		/// <summary>
		/// NGUIのフレーム
		/// </summary>
		protected override string FRAME_FILE
		{
			get { return FRAME_FILE_M; }
		}

		/// <summary>
		/// NGUIのATLAS
		/// </summary>
		protected override string ATLAS_FILE
		{
			get
			{
				string atlas = string.Empty;
				// Card parameters win over item parameters. With neither set the path is empty.
				// Example: cardImgFileM "c01" gives "Atlas/Card/c01.prefab".
				if( (cp_ != null) ) { atlas = CARD_ATLAS_PATH + cp_.cardImgFileM + ".prefab"; }
				else if( (ip_ != null) ) { atlas = ITEM_ATLAS_PATH + ip_.itemImgFileM + ".prefab"; }
				return atlas; 
			}
		}

		/// <summary>
		/// フレームサイズ
		/// </summary>
		public override int WIDTH
		{
			get{ return WIDTH_M; }
		}
		public override int HEIGHT
		{
			get{ return HEIGHT_M; }
		}
	}
}
