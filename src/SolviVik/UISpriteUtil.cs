/**
 * @file	UISpriteUtil.cs
 * @brief	UISpriteのユーティリティ
 */
using UnityEngine;

namespace SolviVik
{
	public static class UISpriteUtil
	{
		//----------------------------------------------------------------------------
		// 定数
		//----------------------------------------------------------------------------
		public enum CHG_ATLAS_SPRITE_MODE
		{
			NOP,					// 処理なし
			CHG_ORIGINAL_SIZE,		// オリジナルの大きさに変更
			FIX_ASPECT_RATE,		// アスペクト比を変更後も保つ
		};

		/// <summary>
		/// The new name is applied first so that GetAtlasSprite can look it up. If the atlas has no
		/// such sprite, the old name is restored and the size is left unchanged.
		/// </summary>
		public static void ChangeAtlasSprite
		(
			UISprite _uiSp,
			string _spriteName,
			CHG_ATLAS_SPRITE_MODE _mode = CHG_ATLAS_SPRITE_MODE.NOP
		)
		{
			if( null == _uiSp ) 
			{
				return;
			}
			if( string.IsNullOrEmpty( _spriteName ) )
			{
				return;
			}
			string befName = _uiSp.spriteName;
			_uiSp.spriteName = _spriteName;
			UISpriteData data = _uiSp.GetAtlasSprite();
			// NG
			if( null == data )
			{
				_uiSp.spriteName = befName;
				return;
			}
			switch( _mode )
			{
			case CHG_ATLAS_SPRITE_MODE.NOP:
				// 処理なし
				break;
			case CHG_ATLAS_SPRITE_MODE.CHG_ORIGINAL_SIZE:
				// オリジナルの大きさに変更
				_uiSp.width  = data.width;
				_uiSp.height = data.height;
				break;
			case CHG_ATLAS_SPRITE_MODE.FIX_ASPECT_RATE:
				// アスペクト比を変更後も保つ
				float aspectRate = (float)data.width / (float)data.height;
				// Height is kept and width follows the sprite's ratio, truncated to an int.
				// Example: atlas data 200×100 with a height of 50 gives a width of 100.
				_uiSp.width = (int)( _uiSp.height * aspectRate );
				break;
			default:
				break;
			}
		}
	}
}
