using UnityEngine;

namespace Sollanex {	
	/// <summary>
	/// BatEff用バトルエフェクトのベースクラス
	/// </summary>
	[System.Serializable]
	public class BatEffParts_Base : SolviVik.MonoBehaviourPjBase {
		/// <summary>
		/// ステップ
		/// </summary>
		protected enum MAIN_STEP {
			/// <summary>
			/// 何もしていない
			/// </summary>
			NOP = 0,
			/// <summary>
			/// 更新
			/// </summary>
			UPDATE,
			/// <summary>
			/// 終了
			/// </summary>
			END,
		}
	
		/// <summary>
		/// メインステップ
		/// </summary>
		[SerializeField]
		protected SolviVik.Step step_ = new SolviVik.Step();

		/// <summary>
		/// The delay is reset on Awake; callers set it after AddComponent and before Play.
		/// </summary>
		void Awake ()
		{
			// 遅延時間初期化
			delay = 0.0f;
		}
	
		/// <summary>
		/// パラメータ初期化
		/// </summary>
		/// <param name="_start">開始</param>
		/// <param name="_end">終了</param>
		/// <param name="_attr">属性</param>
		/// <param name="_dmg">ダメージ</param>
		public virtual void Init ( BattleCardBase _start, BattleCardBase _end, AttrType.ID _attr, int _dmg)
		{
		}
		/// <summary>
		/// パラメータ初期化（座標で）
		/// </summary>
		/// <param name="_start">開始座標</param>
		/// <param name="_end">終了座標</param>
		/// <param name="_attr">属性</param>
		/// <param name="_dmg">ダメージ</param>
		public virtual void Init ( Vector3 _start, Vector3 _end, AttrType.ID _attr, int _dmg )
		{
			
		}
	
		/// <summary>
		/// 更新
		/// </summary>
		protected override void Update ()
		{
			switch( step_.step ) {
			case (int)MAIN_STEP.NOP:
				break;
			case (int)MAIN_STEP.UPDATE:
				// 遅延処理
				delay	-= Time.deltaTime;
				if( delay > 0.0f ){
					break;
				}
				
				// バトルが終了していたらDestroyする
				if ( CardBattle.isEnd == true ) {
					step_.step = (int)MAIN_STEP.END;
					break;
				}
				
				Run();
				break;
			case (int)MAIN_STEP.END:
				// 自分を削除する.
				NGUITools.Destroy( gameObject );
				break;
			default:
				break;
			}
		}
		
		/// <summary>
		/// 継承用更新
		/// 継承先はこれを実装してください
		/// </summary>
		public virtual void Run(){}
		
		/// <summary>
		/// 再生
		/// </summary>
		public virtual void Play()
		{
			step_.step		= (int)MAIN_STEP.UPDATE;
		}
		
		/// <summary>
		/// 演出終了
		/// </summary>
		/// <value>
		/// true:終了/false:未終了
		/// </value>
		public virtual bool isEnd {
			get {
				// Derived trail classes override this to report end once the HIT sub-step begins.
				return( ( step_.step == (int)MAIN_STEP.END ) );
			}
		}
		
		/// <summary>
		/// 演出再生中かどうかを返す
		/// true:再生中
		/// false:再生していない
		/// </summary>
		/// <value>演出再生中かどうか</value>
		public bool isPlaying {
			get {
				return( step_.step == (int)MAIN_STEP.UPDATE );
			}
		}
		
		/// <summary>
		/// エフェクト再生遅延時間
		/// </summary>
		/// <value>
		/// 遅延時間
		/// </value>
		public float delay {
			get;
			set;
		}
	}
}
