/*
 * This base class keeps one live instance per derived type. The first object whose Awake runs is
 * stored and gets OnInitialize. Any later object of the same type is destroyed immediately,
 * together with its whole GameObject. When the stored object is destroyed, or the application
 * quits, OnFinalize runs and the slot is cleared, so instance is null before the first Awake and
 * after teardown.
 */
using UnityEngine;

namespace SolviVik
{
	/// <summary>
	/// T is the deriving class itself, so each derived type gets its own static instance_.
	/// </summary>
	public class SingletonMonoBehaviour<T> : MonoBehaviourPjBase where T : SingletonMonoBehaviour<T>
	{
		//--------------------------------------------
		// インスタンス
		//--------------------------------------------
		protected static T		instance_				 = null;

		//--------------------------------------------
		// インスタンスアクセサ
		//--------------------------------------------
		public static T			instance
		{
			get
			{
				return instance_;
			}
		}


		//--------------------------------------------
		// インスタンス格納
		//--------------------------------------------
		static  void Initialize( T _instance )
		{
			if ( instance_ == null )
			{
				instance_ = _instance;
				instance_.OnInitialize();
			}
			else if( instance_ != _instance )     // もうあるので、自分の依存関係だけ解いておく
			{
				DestroyImmediate( _instance.gameObject ) ;
				_instance = null;
			}
		}

		//--------------------------------------------
		// インスタンス消滅
		//--------------------------------------------
		static  void Destroyed( T _instance )
		{
			// Only the registered object clears the slot. A second call, such as OnDestroy after
			// OnApplicationQuit, finds the slot already changed and does nothing, so OnFinalize
			// runs once.
			if ( instance_ == _instance )
			{
				instance_.OnFinalize();
				instance_ = null;
			}
		}

		public virtual void OnInitialize()
		{
		}
		public virtual void OnFinalize()
		{
		}

		// ----------------------------------------
		// 管理領域に自分を登録
		// ----------------------------------------
		void Awake()
		{
			SingletonMonoBehaviour<T>.Initialize( this as T );
		}
		
		
		// ----------------------------------------
		// 管理領域から自分を削除
		// ----------------------------------------
		void OnDestroy()
		{
			SingletonMonoBehaviour<T>.Destroyed( this as T );
		}
		// ----------------------------------------
		// 管理領域から自分を削除
		// ----------------------------------------
		void OnApplicationQuit()
		{
			SingletonMonoBehaviour<T>.Destroyed( this as T );
		}
	}
}
