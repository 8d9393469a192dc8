/*
 * Shows the player header: name, rank with an experience gauge, stamina count with its gauge and
 * recovery time, three currency counts, and two buttons that open the shop. Each Update polls the
 * Work data and compares it with cached fields. A label or gauge is rewritten only when its value
 * differs. The caches start at -1 or empty, so the first real data always draws. The isSync flags
 * stop Update from refreshing rank and currencies, and rank sync can also be toggled through
 * static helpers.
 */
using UnityEngine;

using SolviVik;

namespace Sollanex
{
	public class UICommonPlayerStatus : UIBase
	{
		private UILabel labelName_;			// 名前表示
		private UILabel labelRankText_;		// ランクのタイトル文言
		private UILabel labelRankNum_;		// ランクの数値
		private UILabel labelStaminaText_;	// スタミナのタイトル文言
		private UILabel labelStaminaRemain_;// スタミナ回復までの残り時間
		private UILabel labelStaminaNum_;	// スタミナの数値
		private UILabel labelECrystal_;		// ECrystalの数値
		private UILabel labelCore_;			// コアの数値
		private UILabel labelRedCore_;		// 赤コアの数値
		private UIProgressBar gaugeExp_;	// 経験値ゲージ
		private UIProgressBar gaugeStamina_;// スタミナゲージ
		
		private UIBtnBase uiBtnEC_;			// ECショップ開く用ボタン
		private UIBtnBase uiBtnSta_;		// スタミナショップ開く用ボタン
		
		private string strName_ = string.Empty;
		private int numRank_ = -1;
		private int numExp_ = -1;
		private int numMinNeedExp_ = -1;
		private int numMaxNeedExp_ = -1;
		private long staminaRemainTime_ = -1L;
		private int numStamina_ = -1;
		private int numStaminaMax_ = -1;
		private int numECrystal_ = -1;
		private int numCore_ = -1;
		private int numRedCore_ = -1;

		// 自身が更新するか。NGならば、手動で更新すること。もしくは更新をオフしてある
		private bool isSyncRank_    = true;		
		private bool isSyncECrystal_= true;
		private bool isSyncCore_    = true;
		private bool isSyncRedCore_ = true;
		
		private bool isEnable_;

		#region
		/// <summary>
		/// Only the two shop buttons follow this flag; labels and gauges keep updating regardless.
		/// </summary>
		public bool isEnable
		{
			get{ return isEnable_; }
			set{
				if( null != this.uiBtnEC_ )
				{
					this.uiBtnEC_.isEnableBtn = value;
				}
				if( null != this.uiBtnSta_ )
				{
					this.uiBtnSta_.isEnableBtn = value;
				}

				this.isEnable_ = value;
			}
		}
		
		public static void SetSyncRank( bool _isSync )
		{
            // The instance is found by a fixed hierarchy path; if the object is not there, this
            // setter does nothing and IsSyncRank returns false.
            UnityEngine.GameObject go = UnityEngine.GameObject.Find( "UI Root/Camera/panel21_UI/UICommonPlayerStatus" );
			if( null == go )
			{
				return;
			}

			var uiPS = go.transform.SafeGetComponentInChildren< UICommonPlayerStatus >();
			if( null == uiPS )
			{
				return;
			}

			uiPS.isSyncRank = _isSync;
		}

		public static bool IsSyncRank()
		{
            UnityEngine.GameObject go = UnityEngine.GameObject.Find( "UI Root/Camera/panel21_UI/UICommonPlayerStatus" );
			if( null == go )
			{
				return false;
			}

			var uiPS = go.transform.SafeGetComponentInChildren< UICommonPlayerStatus >();
			if( null == uiPS )
			{
				return false;
			}

			return uiPS.isSyncRank;
		}
		
		public bool isSyncRank
		{
			get{ return isSyncRank_; }
			set{ isSyncRank_ = value; }
		}
		
		public bool isSyncECrystal
		{
			get{ return isSyncECrystal_; }
			set{ isSyncECrystal_ = value; }
		}
		
		public bool isSyncCore
		{
			get{ return isSyncCore_; }
			set{ isSyncCore_ = value; }
		}
		
		public bool isSyncRedCore
		{
			get{ return isSyncRedCore_; }
			set{ isSyncRedCore_ = value; }
		}
		
		public void SetName( string _str )
		{
			this.strName_ = _str;
			this.SetUILabel( this.labelName_, _str );
		}
		public void SetRankText( string _str )
		{
			this.SetUILabel( this.labelRankText_, _str );
		}
		public void SetRank( int _num, int _exp, int _min, int _max )
		{
			float valueExp = 0;	// 経験値ゲージのプログレス仕込み値
			// Example: with 100 needed at this rank and 200 for the next, exp 150 gives
			// (150-100)/(200-100) = 0.5. Exp below the minimum or an empty range leaves the gauge
			// at 0, as with the -1 values passed by CreateUI.
			if( (_min <= _exp) && (_min < _max) )	// _minがなかったら0、プログレスゲージ可動範囲がなかったら0
			{
				valueExp = (float)( _exp - _min ) / (float)( _max - _min );
			}

			// The rank number goes through SetUILabelNum, so a negative rank shows as blank.
			this.SetUILabelNum( this.labelRankNum_, _num );
			this.SetUIProgressBar( this.gaugeExp_, valueExp );
		}
		public void SetStaminaText( string _str )
		{
			this.SetUILabel( this.labelStaminaText_, _str );
		}
		public void SetStaminaRemain( long _remainTime )	// スタミナ数値の表示が回復時間（残り時間）
		{
			if( null == this.labelStaminaRemain_ )
			{
				return;
			}
			
			string str = string.Empty;
			
			if( 0 < _remainTime )	// とりあえずはスタミナMAXを確認しない
			{
				// The remaining time, formatted by TimeUtil.ToStrTimeSpanMS, is substituted into
				// the system message. A time of zero or less, including the initial -1, shows the
				// fixed MAX text instead.
				str = SolviVik.MsgManager.GetText( "MSG_ID_SYS_GAUGE_ENAGY_HUNGRY", MsgType.ID.MSG_TYPE_SYSTEM );
				str = SolviVik.MsgManager.ReplaceName( str, new string[]{ SolviVik.TimeUtil.ToStrTimeSpanMS( _remainTime ) } );
			}else{
				str = "Stamina MAX!";
			}

			this.SetUILabel( this.labelStaminaRemain_, str );
		}
		public void SetStamina( int _num, int _max )		// スタミナ数値
		{
			// The stamina gauge is updated only when the number label exists.
			if( null == this.labelStaminaNum_ )
			{
				return;
			}
			
			string str = string.Empty;
			float value = 0;	// スタミナゲージゲージのプログレス仕込み値
			// Example: 30 of 50 shows "30/50" and a gauge of 0.6, while a negative count or a
			// limit of 0 shows an empty label and an empty gauge.
			if( 0 <= _num && 0 < _max )
			{
				str = _num.ToString() + "/" + _max.ToString();
				value = (float)_num / (float)_max;
			}

			this.SetUILabel( this.labelStaminaNum_, str );
			this.SetUIProgressBar( this.gaugeStamina_, value );
		}
		public void SetECrystal( int _num )
		{
			this.SetUILabelNum( this.labelECrystal_, _num );
		}
		public void SetCore( int _num )
		{
			this.SetUILabelNum( this.labelCore_, _num );
		}
		public void SetRedCore( int _num )
		{
			this.SetUILabelNum( this.labelRedCore_, _num );
		}

		private void SetUILabelNum( UILabel _label, int _num )
		{
			// Negative numbers, including the -1 cache defaults, become an empty label.
			string str = ( 0 > _num )?string.Empty:_num.ToString();
			this.SetUILabel( _label, str );
		}
		/// <summary>
		/// Every label and gauge setter ignores a null widget, so a missing child only leaves that
		/// part blank.
		/// </summary>
		private void SetUILabel( UILabel _label, string _str )
		{
			if( null == _label )
			{
				return;
			}
			
			_label.text = _str;
		}
		private void SetUIProgressBar( UIProgressBar _gauge, float _value )
		{
			if( null == _gauge )
			{
				return;
			}
			
			_gauge.value = _value;
		}
		#endregion

		protected override void Start()
		{
			this.CreateUI();
		}
		
		protected override void Update()
		{
			// 現在シーンが遷移シーンでないならば更新をしない
			if( !GameRootManager.isRun )
			{
				return;
			}

			// 最初だけテキスト設定をしたりしてみる
			if( this.step_.IsSubStep( 0 ) )
			{
				// テキスト設定
				var strRank    = SolviVik.MsgManager.GetText( "MSG_ID_SYS_GAUGE_RANK", MsgType.ID.MSG_TYPE_SYSTEM );
				var strStamina = SolviVik.MsgManager.GetText( "MSG_ID_SYS_GAUGE_STAMINA", MsgType.ID.MSG_TYPE_SYSTEM );
				
				this.SetRankText( strRank );
				this.SetStaminaText( strStamina );
				
				// CreateUI disabled the buttons; they are enabled here on the first running frame,
				// after the titles are set.
				this.isEnable = true;

				this.step_.subStep++;
			}

			// Name, stamina remaining time and stamina count refresh every frame regardless of the
			// isSync flags.
			this.UpdateName( Work.player, ref this.strName_, this.labelName_ );
			if( this.isSyncRank )
			{
				this.UpdateRank( Work.exp, ref this.numRank_, ref this.numExp_ );
			}
			this.UpdateStaminaRemain( Work.stamina, ref this.staminaRemainTime_ );
			this.UpdateStamina( Work.stamina, ref this.numStamina_, ref this.numStaminaMax_ );
			if( this.isSyncECrystal )
			{
				this.UpdateECrystal( Work.eCrystal, ref this.numECrystal_ );
			}
			if( this.isSyncCore )
			{
				this.UpdateNum( Work.core, ref this.numCore_, this.labelCore_ );
			}
			if( this.isSyncRedCore )
			{
				this.UpdateNum( Work.redCore, ref this.numRedCore_, this.labelRedCore_ );
			}
		}
		
		private void UpdateName( PlayerWorkBase _pwb, ref string _str, UILabel _label )
		{
			if( null == _pwb )
			{
				return;
			}
			if( ( _str == _pwb.name ) )
			{
				return;
			}

			_str = _pwb.name;
			this.SetUILabel( _label, _str );
		}
		
		private void UpdateRank( ExpWork _ew, ref int _num, ref int _exp )
		{
			if( null == _ew )
			{
				return;
			}
			// Redraws when rank or exp differs from the cached values.
			if( ( _num == _ew.rank ) && ( _exp == _ew.exp ) )
			{
				return;
			}
			// While the rank-up window is open, the caches stay unchanged, so the new rank is
			// picked up and drawn once the window closes.
			if( UIManager.IsExist( UIName.ID.RANK_UP_WINDOW ) )
			{
				return;
			}
			
			// Needs a cached rank of at least 1, so the first real value replacing the -1 default
			// does not open the window; an exp change within the same rank does not open it either.
			bool isRankUp = (1 <= _num) && (_num < _ew.rank);

			_num = _ew.rank;
			_exp = _ew.exp;

			this.SetRank( _ew.rank, _ew.exp, _ew.nowRankNeedExp, _ew.nextRankNeedExp );

			// ランクアップ出現
			if( isRankUp )
			{
				// Example: a cached rank of 4 and a new rank of 5 opens the window for rank 5,
				// after the gauge has been redrawn.
				UIRankUpWindow.Open( _num, 0f, 0f, null );
			}
		}
		
		private void UpdateStaminaRemain( StaminaWork _sw, ref long _remainTime )
		{
			if( null == _sw )
			{
				return;
			}
			// remainTime is compared on its own, so the label is rewritten each time the stored
			// remaining time changes.
			if( _remainTime == _sw.remainTime )
			{
				return;
			}
			
		 	_remainTime = _sw.remainTime;
			this.SetStaminaRemain( _remainTime );
		}
		
		private void UpdateStamina( StaminaWork _sw, ref int _num, ref int _max )
		{
			if( null == _sw )
			{
				return;
			}
			// Like rank, redraws when num or limit differs; limit is the shown maximum.
			if( ( _num == _sw.num ) && ( _max == _sw.limit ) )
			{
				return;
			}
			
			_num = _sw.num;
			_max = _sw.limit;
			
			this.SetStamina( _num, _max );
		}
		
		/// <summary>
		/// Uses the same change check as UpdateNum, but for ECrystalWork.
		/// </summary>
		private void UpdateECrystal( ECrystalWork _ew, ref int _num )
		{
			if( null == _ew )
			{
				return;
			}
			if( ( _num == _ew.num ) )
			{
				return;
			}
			
			_num = _ew.num;
			this.SetUILabelNum( this.labelECrystal_, _num );
		}
		
		/// <summary>
		/// Shared by core and red core; it reads num from any StackWorkBase.
		/// </summary>
		private void UpdateNum( StackWorkBase _sw, ref int _num, UILabel _label )
		{
			if( null == _sw )
			{
				return;
			}
			if( _num == _sw.num )
			{
				return;
			}
			
			_num = _sw.num;
			this.SetUILabelNum( _label, _num );
		}

		private void CreateUI()
		{
			this.labelName_        = SolviVik.GameObjectUtil.SafeGetComponentInChildren<UILabel>( base.transform, "label_name" );
			this.labelRankText_    = SolviVik.GameObjectUtil.SafeGetComponentInChildren<UILabel>( base.transform, "label_rank" );
			this.labelRankNum_     = SolviVik.GameObjectUtil.SafeGetComponentInChildren<UILabel>( base.transform, "label_rank_num" );
   			this.labelStaminaText_ = SolviVik.GameObjectUtil.SafeGetComponentInChildren<UILabel>( base.transform, "label_stamina" );
			this.labelStaminaRemain_ = SolviVik.GameObjectUtil.SafeGetComponentInChildren<UILabel>( base.transform, "label_stamina_remain" );
			this.labelStaminaNum_  = SolviVik.GameObjectUtil.SafeGetComponentInChildren<UILabel>( base.transform, "label_stamina_num" );
			this.labelECrystal_    = SolviVik.GameObjectUtil.SafeGetComponentInChildren<UILabel>( base.transform, "label_ecrystal" );
			this.labelCore_        = SolviVik.GameObjectUtil.SafeGetComponentInChildren<UILabel>( base.transform, "label_core" );
			this.labelRedCore_     = SolviVik.GameObjectUtil.SafeGetComponentInChildren<UILabel>( base.transform, "label_silvercore" );
			
			this.gaugeExp_         = SolviVik.GameObjectUtil.SafeGetComponentInChildren<UIProgressBar>( base.transform, "gauge_rank" );
			this.gaugeStamina_     = SolviVik.GameObjectUtil.SafeGetComponentInChildren<UIProgressBar>( base.transform, "gauge_stamina" );
			
			// Both plus buttons use the btn child under their L_PH_btn_plus_01 and
			// L_PH_btn_plus_00 parents and share OnClickCB, so they behave the same.
			this.uiBtnEC_          = this.transform
                                     .SafeFindChildren( "L_PH_btn_plus_01" )
                                     .SafeFindChildren( "btn" )
                                     .SafeGetGameObject()
                                     .SafeAddComponent< UIBtnBase >();
			this.uiBtnSta_          = this.transform
                                     .SafeFindChildren( "L_PH_btn_plus_00" )
                                     .SafeFindChildren( "btn" )
                                     .SafeGetGameObject()
                                     .SafeAddComponent< UIBtnBase >();
			if( null != this.uiBtnEC_ )
			{
				var ec = new SolviVik.EventBase( "BTN_OPEN_SHOP_EC", OnClickCB );
				this.uiBtnEC_.AddEvent( ec );
			}
			if( null != this.uiBtnSta_ )
			{
				var sta = new SolviVik.EventBase( "BTN_OPEN_SHOP_STA", OnClickCB );
				this.uiBtnSta_.AddEvent( sta );
			}

			// The cached defaults are pushed into the widgets, so the header starts blank, with
			// the stamina label showing the MAX text and both gauges at 0.
			this.SetName( this.strName_ );
			this.SetRankText( string.Empty );
			this.SetRank( this.numRank_, this.numExp_, this.numMinNeedExp_, this.numMaxNeedExp_ );
			this.SetStaminaText( string.Empty );
			this.SetStaminaRemain( this.staminaRemainTime_ );
			this.SetStamina( this.numStamina_, this.numStaminaMax_ );
			this.SetECrystal( this.numECrystal_ );
			this.SetCore( this.numCore_ );
			this.SetRedCore( this.numRedCore_ );

			// The buttons stay unpressable until the first Update that runs while
			// GameRootManager.isRun is true.
			this.isEnable = false;
		}
		
		private void OnClickCB( SolviVik.EventBase _e )
		{
			if( UICommonMenu.ExecIntrCB() )
			{
				// Both buttons lead to the shop; if already in the shop, sub-scene 1 is requested
				// through the instance, and nothing happens when no instance exists.
				if( !SceneManager.IsNowSceneType( SceneType.ID.SHOP ) )
				{
					SceneManager.ReqNextScene( SceneType.ID.SHOP );
				}
				else if( ShopSubSceneManager.instance != null )
				{
					ShopSubSceneManager.instance.ReqNextSubScene( 1 );	// 直接EC
				}
			}
		}
	}
}
