/*
 * Holds the player's serializable settings: display language, BGM and SE on/off, and
 * push-notification permission. Construction runs Init, which picks the language from the device's
 * system language and turns all three switches on. Setting isPlayBGM also starts or stops music
 * through GameSound at once, while the SE and push flags are only stored.
 */
using System;
using UnityEngine;

//----------------------------------------------------------------------------------------------------
//  @brief  コンフィグワーク.
//----------------------------------------------------------------------------------------------------
namespace Sollanex
{
	[Serializable]
	public class ConfigWork
	{
		//	言語設定.
		[SerializeField]
		private LangType.ID langType_;
		//	BGM再生ON/OFF.
		[SerializeField]
		private bool isPlayBGM_;
		//	SE再生ON/OFF.
		[SerializeField]
		private bool isPlaySE_;
		//	プッシュ通知許可.
		[SerializeField]
		private bool isEnablePushNotification_;

		//========== ========== ========== ========== ==========
		//	コンストラクタ.
		public ConfigWork()
		{
			Init();
		}

		//========== ========== ========== ========== ==========
		//	初期化処理.
		public void Init()
		{
			langType_ = InitLangType();
			isPlayBGM_ = true;
			isPlaySE_ = true;
			isEnablePushNotification_ = true;
		}

		//========== ========== ========== ========== ==========
		//	言語設定を取得.
		private LangType.ID InitLangType()
		{
			//	初期値.
			LangType.ID retID;
			// The fallback depends on the net-mode switch, so a device language that matches no ID
			// still ends up with a defined value.
			if ( GameConfig.IS_NET_MODE_ENABLE )
			{
				retID = GameConfig.LANG_TYPE_DEFAULT;
			}
			else
			{
				retID = GameConfig.LANG_TYPE_NET_MODE_DISABLE;
			}

			string systemLanguage = Application.systemLanguage.ToString();
			// Only IDs 1 and 2 are tried; the first whose locale string equals the Unity
			// SystemLanguage name wins, otherwise the fallback chosen above stays, and ID 0 is
			// never matched here.
			for ( int i = 1; i < 3; i++ )
			{
				string locale = LangType.ID_TO_LOCALE( (LangType.ID)i );
				if ( systemLanguage == locale )
				{
					retID = (LangType.ID)i;
					break;
				}
			}

			return retID;
		}

		//	現在の言語設定.
		public LangType.ID langType
		{
			get
			{
				return langType_;
			}
		}

		//	言語設定を保存.
		public void SetLangType( LangType.ID _langType )
		{
			langType_ = _langType;
		}

		//	言語設定判定.
		public bool IsLangType( LangType.ID _type )
		{
			return langType.Equals( _type );
		}

		//	BGMの管理.
		public bool isPlayBGM
		{
			get
			{
				return isPlayBGM_;
			}
			set
			{
				isPlayBGM_ = value;
				// True restarts the current GameSound.bgmID; false asks GameSound to stop music,
				// passing 0.1f.
				if ( value )
				{
					GameSound.PlayBGM( GameSound.bgmID );
				}
				else
				{
					GameSound.StopBGM_ByConfig( 0.1f );
				}
			}
		}

		//	SEの管理.
		public bool isPlaySE
		{
			get
			{
				return isPlaySE_;
			}
			set
			{
				isPlaySE_ = value;
			}
		}

		//	プッシュ通知が認証済みかどうか確認.
		public bool isEnablePushNotification
		{
			get
			{
				return isEnablePushNotification_;
			}
		}

		//	プッシュ通知認証.
		public void SetEnablePushNotificatin( bool _isEnable )
		{
			isEnablePushNotification_ = _isEnable;
		}
	}
}
