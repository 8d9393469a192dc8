using UnityEngine;
using System;
using SolviVik;

namespace Sollanex
{
	//============================================
	/// <summary>
	/// ゲージ遷移コンポーネント
	/// ゲージを値遷移で動かせるようにします
	/// ゲージ遷移処理が行われているかはGaugeTransferの状態を調べれば分かります。
	/// GaugeTransferの状態は、TransStarterの仕掛け情報と、アニメーション情報から判断できます
	/// </summary>
	public class GaugeTransfer : MonoBehaviour
	{
		#region メンバ変数
		float			startTime;							// アニメーション計算をするときの開始時間
		float			value_linear, valueMax_linear;		// 線形に状態を切り替える時に使用する一時ストレージ
		float			value_work, valueMax_work;			// 作業用変数
		float			value_gauge, valueMax_gauge;		// 変更適応時に使用する一時ストレージ

		/// <summary>
		/// Defaults to PRC_LINK, the first member, in which Update does nothing until a
		/// PropertyLinker call switches the state to PRC_MANAGE.
		/// </summary>
		STATE			state;								// 状態を定義しておく・・・複数ある更新処理を相互に判別できれば、なんでも良かった
		UIProgressBar	compBar;							// 変更点を判別したときに使うUIProgressBarメンバのスクリプト
		UILabel			compLabel;							// 変更点を判別したときに使うUILabelメンバのスクリプト

		/// <summary>
		/// Set only by the generic PropertyLinker. While it is null, isLink cannot be set to true.
		/// </summary>
		Type				funcType;							// メソッドを判別するのに使用する
		Func<int>		LinkedNowProperty_i, LinkedMaxProperty_i;
		Func<float>			LinkedNowProperty_f, LinkedMaxProperty_f;
		#endregion

		#region パブリック
		/// <summary>
		/// リンクするかの設定値
		/// </summary>
		bool isLinkFlg = true;

		/// <summary>
		/// 値をリンクさせるかどうか
		/// </summary>
		/// <value><c>true</c> if is link; otherwise, <c>false</c>.</value>
		public bool isLink
		{
			get { return isLinkFlg; }
			set { LinkSwitch( value ); }
		}

		/// <summary>
		/// 遷移アニメーションを使うかどうか
		/// </summary>
		/// <value><c>true</c> if is flash; otherwise, <c>false</c>.</value>
		public bool isFlash { get; set; }

		/// <summary>
		/// 遷移アニメーションを中止にするかどうか
		/// </summary>
		/// <value><c>true</c> if is block; otherwise, <c>false</c>.</value>
		public bool isBlock { get; set; }

		/// <summary>
		/// 遷移アニメーションを線形にするかどうか
		/// </summary>
		/// <value><c>true</c> if is linear; otherwise, <c>false</c>.</value>
		public bool isLinear { get; set; }

		/// <summary>
		/// 遷移アニメーション実行の有無
		/// </summary>
		/// <value><c>true</c> if is trans; otherwise, <c>false</c>.</value>
		public bool isTrans { get; private set; }

		/// <summary>
		/// アニメーションの時間を設定する
		/// </summary>
		float animationTime = 1.0f;
		#endregion

		#region 遷移処理で使う入口メンバ
		/// <summary>
		/// 基底値 (アニメーションの最終結果)
		/// </summary>
		/// <value>The value_base.</value>
		float value_base
		{
			get
			{
				// リンクする場合
				if( isLink )
				{
					if( typeof( int ) == funcType )
					{
						// The int getter is widened to float, so the whole animation works in
						// floats.
						return LinkedNowProperty_i();
					}
					else if( typeof( float ) == funcType )
					{
						return LinkedNowProperty_f();
					}
					else
					{
						return 0;
					}
				}
				else
				{
					return value_notLink;
				}
			}
		}


		/// <summary>
		/// 基底Max値 (アニメーションの最終結果)
		/// </summary>
		/// <value>The value_max_base.</value>
		float valueMax_base
		{
			get
			{
				// リンクする場合
				if( isLink )
				{
					if( typeof( int ) == funcType )
					{
						return LinkedMaxProperty_i();
					}
					else if( typeof( float ) == funcType )
					{
						return LinkedMaxProperty_f();
					}
					else
					{
						return 0;
					}
				}
				else
				{
					return valueMax_notLink;
				}
			}
		}

		/// <summary>
		/// 明示的に設定する基底値
		/// </summary>
		/// <value>The value_not link.</value>
		public float value_notLink { get; set; }

		/// <summary>
		/// 明示的に設定する基底Max値
		/// </summary>
		/// <value>The value max_not link.</value>
		public float valueMax_notLink { get; set; }

		/// <summary>
		/// 受け渡すバーの情報
		/// </summary>
		/// <value>The bar value.</value>
		float barValue
		{
			set
			{
				if( compBar != null )
				{
					compBar.value = value;
				}
			}
		}

		/// <summary>
		/// 受け渡すラベルのテキスト情報
		/// </summary>
		/// <value>The label text.</value>
		string labelText
		{
			set
			{
				if( compLabel != null )
				{
					compLabel.text = value;
				}
			}
		}
		#endregion

		#region 状態判別・・・siwtch文がめんどくさそうなので
		enum STATE
		{
			PRC_LINK,
			PRC_MANAGE,
			PRC_ERROR,
		};
		#endregion

		#region Update文
		/// <summary>
		/// Update文　状態判別をして、適した処理を実行する
		/// </summary>
		void Update()
		{
			switch( state )
			{
				case STATE.PRC_LINK:
					break;

				case STATE.PRC_MANAGE:
					ManageProcess();
					break;

				case STATE.PRC_ERROR:
					break;
			}
		}
		#endregion

		#region 小数点比較・・・安全に等しいかどうかを判別したい
		/// <summary>
		/// float型の値を比べる ( 誤差を許容する )
		/// </summary>
		/// <returns><c>true</c> if this instance safe equals the specified val1 val2; otherwise, <c>false</c>.</returns>
		/// <param name="val1">Val1.</param>
		/// <param name="val2">Val2.</param>
		bool SafeEquals( float val1, float val2 )
		{
			// A tolerance of 0.001 keeps float noise from linked values starting a new animation
			// every frame.
			return Mathf.Abs( val1 - val2 ) <= 1e-3f;
		}
		#endregion

		#region アクセス (バー情報)
		//============================================
		/// <summary>
		/// UIProgressBarで操作するバーの長さ情報を取得します
		/// </summary>
		/// <returns>The ratio.</returns>
		float GetRatio()
		{
			// A max of 0 gives Infinity or NaN here, and this is passed to the bar unclamped; the
			// animated path clamps instead.
			return value_base / valueMax_base;
		}
		#endregion

		#region 値の初期化
		//============================================
		/// <summary>
		/// 作業用の値とゲージの値を基底値で初期化する
		/// </summary>
		void InitValue()
		{
			value_work = value_base;
			valueMax_work = valueMax_base;

			value_gauge = value_base;
			valueMax_gauge = valueMax_base;
		}
		#endregion

		#region リンク処理 本体
		/// <summary>
		/// ゲージの遷移を監視したいオブジェクトと、監視したいパラメータ情報、UIProgressBarを指定して初期化する
		/// </summary>
		/// <param name="_obj">監視対象のオブジェクト</param> 	
		/// <param name="_propertyNameNow">監視対象のパラメータの名前</param> 	
		/// <param name="_propertyNameMax">監視対象のMaxパラメータの名前</param> 	
		/// <param name="_compBar">ゲージを表示するためのUIProgressBar</param> 
		/// <param name="_isLinear">遷移挙動を線形にするかどうか</param> 
		/// <param name="_isFlash">遷移処理を挟むかどうか</param>
		public void PropertyLinker< T >( object _obj, string _propertyNameNow, string _propertyNameMax, UIProgressBar _compBar, bool _isLinear = false, bool _isFlash = false )
		{
			PropertyLinker< T >( _obj, _propertyNameNow, _propertyNameMax, _compBar, null, _isLinear, _isFlash );
		}

		//============================================
		/// <summary>
		/// 監視対象のオブジェクト、監視したいパラメータ情報、UIProgressBar、UILabelを指定して初期化する
		/// 文字情報が必要ない場合には、UILabelにNULLを指定すればOKです
		/// </summary>
		/// <param name="_obj">監視対象のオブジェクト</param> 	
		/// <param name="_propertyNameNow">監視対象のパラメータの名前</param> 	
		/// <param name="_propertyNameMax">監視対象のMaxパラメータの名前</param> 	
		/// <param name="_compBar">ゲージを表示するためのUIProgressBar</param> 
		/// <param name="_compLabel">ゲージに文字を付け加えるためのUILabel</param>
		/// <param name="_isLinear">遷移挙動を線形にするかどうか</param> 
		/// <param name="_isFlash">遷移処理を挟むかどうか</param>
		public void PropertyLinker< T >( object _obj, string _propertyNameNow, string _propertyNameMax, UIProgressBar _compBar, UILabel _compLabel, bool _isLinear = false, bool _isFlash = false )
		{
			// Only allowed once, from the initial PRC_LINK state. Later calls, or calls after an
			// error, are ignored.
			if( STATE.PRC_LINK == state )
			{
				// リンクを求める
				funcType = typeof( T );

				if( typeof( int ) == funcType )
				{
					Func<int> gaugeData = DelegateGetter.CreatePropertyGetDelegate<int>( _obj, _propertyNameNow );
					Func<int> gaugeMax = DelegateGetter.CreatePropertyGetDelegate<int>( _obj, _propertyNameMax );

					LinkProcess( gaugeData, gaugeMax, _compBar, _compLabel );
				}
				else if( typeof( float ) == funcType )
				{
					Func<float> gaugeData = DelegateGetter.CreatePropertyGetDelegate<float>( _obj, _propertyNameNow );
					Func<float> gaugeMax = DelegateGetter.CreatePropertyGetDelegate<float>( _obj, _propertyNameMax );

					LinkProcess( gaugeData, gaugeMax, _compBar, _compLabel );
				}
				else
				{
					// 待機状態を状態Errorかして返す
					state = STATE.PRC_ERROR;
					return;
				}
				
				// 初期化
				isBlock = false;		// アニメーションの中止
				isTrans = false;
				isFlash = _isFlash;		// アニメーション挟むかどうか判別する
				isLinear = _isLinear;	// 線形にするかどうか判別する

				// The bar shows the current value at once, and the work values are set so that the
				// first Update sees no change.
				FlashTransGauge();
				state = STATE.PRC_MANAGE;
			}
		}
		#endregion

		#region (非)リンク処理 本体
		/// <summary>
		/// ゲージの遷移を監視したい値と、UIProgressBarを指定して初期化する ( リンクしない )
		/// isLink = falseと同じ
		/// </summary>
		/// <param name="_now">ゲージを変動させたい値の元。</param>
		/// <param name="_max">ゲージの最大値の元になる値。</param>
		/// <param name="_compBar">ゲージを表示するためのUIProgressBar。</param>
		public void PropertyLinker( float _now, float _max, UIProgressBar _compBar )
		{
			PropertyLinker( _now, _max, _compBar, null );
		}

		//============================================
		/// <summary>
		/// ゲージの遷移を監視したい値、UIProgressBar、UILabelを指定して初期化する ( リンクしない )
		/// 文字情報が必要ない場合には、UILabelにNULLを指定すればOKです
		/// isLink = falseと同じ
		/// </summary>
		/// <param name="_now">ゲージを変動させたい値の元。</param>
		/// <param name="_max">ゲージの最大値の元になる値。</param>
		/// <param name="_compBar">ゲージを表示するためのUIProgressBar。</param>
		/// <param name="_compLabel">ゲージを表示するためのUILabel。</param>
		public void PropertyLinker( float _now, float _max, UIProgressBar _compBar, UILabel _compLabel )
		{
			// Goes through LinkSwitch, so this always stores false.
			isLink = false;			// リンクしない
			isBlock = false;		// アニメーションの中止
			isTrans = false;
			isLinear = false;		// 線形なんか使わない

			value_notLink = _now;
			valueMax_notLink = _max;
			compBar = _compBar;
			compLabel = _compLabel;

			FlashTransGauge();
			state = STATE.PRC_MANAGE;
		}
		#endregion

		#region リンク処理・・１回のみ
		/**
		 *  PropertyLink関数の、リンクする場合だけに使う
		 */
		void LinkProcess( Func<int> _gaugeData, Func<int> _gaugeMax, UIProgressBar _compBar )
		{
			LinkProcess( _gaugeData, _gaugeMax, _compBar, null );
		}

		//============================================
		void LinkProcess( Func<int> _gaugeData, Func<int> _gaugeMax, UIProgressBar _compBar, UILabel _compLabel )
		{
			LinkedNowProperty_i = _gaugeData;
			LinkedMaxProperty_i = _gaugeMax;
			compBar = _compBar;
			compLabel = _compLabel;
		}

		//============================================
		void LinkProcess( Func<float> _gaugeData, Func<float> _gaugeMax, UIProgressBar _compBar )
		{
			LinkProcess( _gaugeData, _gaugeMax, _compBar, null );
		}

		//===========================================
		void LinkProcess( Func<float> _gaugeData, Func<float> _gaugeMax, UIProgressBar _compBar, UILabel _compLabel )
		{
			LinkedNowProperty_f = _gaugeData;
			LinkedMaxProperty_f = _gaugeMax;
			compBar = _compBar;
			compLabel = _compLabel;
		}
		#endregion

		#region [ Update文 ]管理処理
		/// <summary>
		/// 管理処理
		/// </summary>
		void ManageProcess()
		{
			TransStarter();
			TransGauge();
		}
		#endregion

		#region 遷移用仕掛け情報
		//============================================
		/// <summary>
		/// 遷移してほしい情報が変わったかどうか判別・・・変化点を調べる
		/// 判別して、遷移させる
		/// </summary>
		void TransStarter()	// アニメーション再生の合図
		{
			if( !SafeEquals( value_base, value_work )
			||	!SafeEquals( valueMax_base, valueMax_work )
			) {
				// A higher target value snaps straight to it with no animation; only decreases, or
				// changes of the max alone, are animated.
				if( value_base > value_work )	// 目標値が現在値より増えてたら、アニメーション中止
				{								
					FlashTransGauge();
					return;
				}

				isTrans = true;
				// The animation starts from the bar's current position, so a change that arrives
				// mid-animation continues smoothly from where the bar is.
				value_linear = value_gauge;
				valueMax_linear = valueMax_gauge;
				value_work = value_base;
				valueMax_work = valueMax_base;
				startTime = Time.time;
			}
		}
		#endregion

		#region 遷移処理本体
		//============================================
		/// <summary>
		/// ゲージを遷移させる
		/// </summary>
		void TransGauge()	// アニメーション実行
		{
			if( !isTrans )
			{
				return;
			}

			if( isBlock )					// 中止中は開始時間を更新し続ける
			{
				// While blocked, the start time keeps moving forward, so the full animation time
				// is still left when the block lifts.
				startTime = Time.time;
				return;
			}

			if( isFlash )					// アニメーションを挟まない場合は即座に切り替える
			{			
				FlashTransGauge();
				return;
			}


			// 動いている途中のゲージかどうか
			if( isLinear )					// 線形でよかったら、値を返す
			{		
				// value_linear is the gauge value at the moment the change began, so the Lerp runs
				// once from there to the target. The other branch starts each frame from the
				// gauge's newest value, so it eases toward the target.
				Leap( value_linear, valueMax_linear );
			}
			else							// 線形ではだめだったら、アニメーション中のゲージに値を返す
			{								
				Leap( value_gauge, valueMax_gauge );
			}
		}
		#endregion

		#region 遷移処理計算・・・アニメの際の状態処理を決定する
		/// <summary>
		/// アニメーションを目標値へ変化させる
		/// </summary>
		/// <param name="_from">アニメーションの出発値</param>
		/// <param name="_fromMax">アニメーションの出発Max値</param>
		void Leap( float _from, float _fromMax )
		{
			float	elapsedTime = Time.time - startTime;

			// The fraction goes from 0 to 1 over animationTime (1 second). For example, 0.25 s
			// after the start the gauge is a quarter of the way from the start value to the
			// target.
			if( elapsedTime <= animationTime * 1.0f )
			{
				value_gauge    = NGUIMath.Lerp( _from,    value_work,    elapsedTime / animationTime );
				valueMax_gauge = NGUIMath.Lerp( _fromMax, valueMax_work, elapsedTime / animationTime );
			}
			else
			{
				value_gauge = value_work;
				valueMax_gauge = valueMax_work;

				// The animation ends only after the time has fully passed, and it lands exactly on
				// the target.
				isTrans = false;
			}


			// set bar
			if( value_gauge > valueMax_gauge )			// 最大値を超えたら		1
			{											
				// The bar fraction is clamped to 0..1. For example, 30 of 120 shows 0.25, and any
				// value at or below 0 shows 0.
				barValue = 1;
			}
			else if( value_gauge > 0 )					// 0 < 現在値 <= 最大値		ratio
			{			
				barValue = value_gauge / valueMax_gauge;
			}
			else										// 現在値 <= 0		0
			{			
				barValue = 0;
			}

			// The label drops the fractional part of both numbers, so 29.7/120 is shown as 29/120.
			labelText = ( ( int )value_gauge ).ToString() + "/" + ( ( int )valueMax_gauge ).ToString();
		}
		#endregion

		#region 遷移処理挟まない
		//============================================
		/// <summary>
		/// ゲージを切り替える
		/// </summary>
		public void FlashTransGauge()	// アニメーションを使わないで更新
		{
			// アニメーション行わない
			isTrans = false;


			// 初期値にする
			InitValue();
			
			// UIProgressBarの値を決める
			barValue = GetRatio();

			// UILabelの文字を指定する
			labelText = ( ( int )value_base ).ToString() + "/" + ( ( int )valueMax_base ).ToString();
		}
		#endregion

		#region リンクの切り替え
		//============================================
		void LinkSwitch( bool _flg )
		{
			// リンクされない if文
			if( null == funcType )
			{
				// With no type linked yet, isLink stays false whatever value is requested.
				isLinkFlg = false;
				return;
			}
			isLinkFlg = _flg;
		}
		#endregion
	}
}
