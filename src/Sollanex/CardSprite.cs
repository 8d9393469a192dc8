/*
 * Small card or item image. The Create overloads make a new GameObject on the UI layer, parent it
 * when a parent is given, add this component and hand the data to the base setters. The base class
 * then loads and builds the image over later frames. The overrides supply the small frame prefab,
 * the small atlas path and a 128×160 widget size.
 */
using UnityEngine;

//----------------------------------------------
/// <summary>
/// カードスプライト(Sサイズ)
/// NGUI + ResourceManager
/// </summary>
//----------------------------------------------
namespace Sollanex
{
	public class CardSprite : CardSpriteBase
	{
		//フレームファイル
		private static readonly string FRAME_FILE_S = "Prefab/card/PH_cardflame_1.prefab";
		//ウィジットサイズ
		private static readonly int WIDTH_S = 128;
		private static readonly int HEIGHT_S = 160;

		/// <summary>
		/// カードスプライトの作成
		/// </summary>
		public static CardSprite Create( GameObject _goParent, string _id, ItemCategoryType.ID _cate, int _breakeCnt )
		{
			// Create_ returns the component before any loading. The base Update builds the visuals
			// later, so callers should poll isCreated.
			CardSprite cs = Create_( _goParent );
			cs.Set( _id, _cate, _breakeCnt ); //カードをセットし
			return cs;
		}
		public static CardSprite Create( GameObject _goParent, CardWork_Base _cwb )
		{
			CardSprite cs = Create_( _goParent );
			cs.SetCardWork( _cwb );
			return cs;
		}
		public static CardSprite Create( GameObject _goParent, ItemData _item, int _breakCnt = 0 )
		{
			CardSprite cs = Create_( _goParent );
			cs.SetItemData( _item, _breakCnt );
			return cs;
		}
		private static CardSprite Create_( GameObject _goParent )
		{
			// The GameObject is named after the full type name of this class.
			GameObject go = new GameObject( typeof( CardSprite ).FullName );
			go.layer = LayerName.UI;
			if( null != _goParent ){ _goParent.transform.SafeAddChild( go ); }

			return go.AddComponent<CardSprite>();
		}

		/// <summary>
		/// NGUIのフレーム
		/// </summary>
		protected override string FRAME_FILE
		{
			get { return FRAME_FILE_S; }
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
				// Example: cardImgFileS "c01" gives "Atlas/Card/c01.prefab".
				if( (cp_ != null) ) { atlas = CARD_ATLAS_PATH + cp_.cardImgFileS + ".prefab"; }
				else if( (ip_ != null) ) { atlas = ITEM_ATLAS_PATH + ip_.itemImgFileS + ".prefab"; }
				return atlas; 
			}
		}

		/// <summary>
		/// フレームサイズ
		/// </summary>
		public override int WIDTH
		{
			get{ return WIDTH_S; }
		}
		public override int HEIGHT
		{
			get{ return HEIGHT_S; }
		}
	}
}
