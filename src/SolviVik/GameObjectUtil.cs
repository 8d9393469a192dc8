/**
 * @file	GameObjectUtil.cs
 * @brief	ゲームオブジェクトのユーティリティ
 */
using UnityEngine;
using System.Collections.Generic;

namespace SolviVik
{
	/// <summary>
	/// Static helpers that accept null where noted: recursive child lookups by component or name,
	/// guarded Instantiate and Destroy, NGUI depth tools, and a debug dump of a hierarchy.
	/// </summary>
	public static class GameObjectUtil
	{
		/**
		 * ゲームオブジェクトから指定したコンポーネントを取得(再帰的に子を含む)
		 * @param Transform 指定オブジェクト
		 * @return コンポーネント
		 */
		public static T SafeGetComponentInChildren<T>( Transform _parentT ) where T : Component
		{
			return SafeGetComponentInChildren_<T>( _parentT );
		}

		/// <summary>
		/// Depth-first pre-order search. It checks the node itself first, then each entry from
		/// GetChildren in list order, descending fully into one subtree before the next. The first
		/// hit is returned. A null start or no match anywhere gives null.
		/// </summary>
		private static T SafeGetComponentInChildren_<T>( Transform _parentT ) where T : Component
		{
			if( null == _parentT )
			{
				return (T)null;
			}
			T result = _parentT.GetComponent<T>();
			if( null != result )
			{
				return result;
			}
			List<Transform> childrenTs = _parentT.GetChildren();
			foreach( Transform childT in childrenTs )
			{
				result = SafeGetComponentInChildren_<T>( childT );
				if( null != result )
				{
					return result;
				}
			}
			return (T)null;
		}

		/**
		 * ゲームオブジェクトから指定した名称のコンポーネントを取得(再帰的に子を含む)
		 * @param Transform 指定オブジェクト
		 * @param string 対象名称
		 * @return コンポーネント
		 */
		public static T SafeGetComponentInChildren<T>( Transform _parentT, string _name ) where T : Component
		{
			// The component may sit on the first transform named _name or on any of its
			// descendants. If no transform has that name, the null result makes the outer search
			// return null.
			return SafeGetComponentInChildren<T>( SafeFindChildren( _parentT, _name ) );
		}
		/**
		 * ゲームオブジェクトから指定した名称のインデックスを含むコンポーネントを取得(再帰的に子を含む)
		 * @param Transform 指定オブジェクト
		 * @param string 対象名称
		 * @param int 対象インデックス
		 * @return コンポーネント
		 */
		public static T SafeGetComponentInChildren<T>( Transform _parentT, string _name, int _idx ) where T : Component
		{
			// Same as the two-argument form, but the search starts from the _idx-th transform
			// named _name (0-based, pre-order), as counted by SafeFindChildren.
			return SafeGetComponentInChildren<T>( SafeFindChildren( _parentT, _name, _idx ) );
		}

		/**
		 * ゲームオブジェクトから指定した名称のゲームオブジェクトを取得(再帰的に子を含む)
		 * @param Transform 指定オブジェクト
		 * @param string 対象名称
		 * @return Transform
		 */
		public static Transform SafeFindChildren( Transform _parentT, string _name )
		{
			int idxNow = 0;
			// Index 0 asks for the first name match in pre-order.
			return SafeFindChildren_( _parentT, _name, 0, ref idxNow );
		}
		/**
		 * ゲームオブジェクトから指定した名称のインデックスを含むゲームオブジェクトを取得(再帰的に子を含む)
		 * @param Transform 指定オブジェクト
		 * @param string 対象名称
		 * @param int 対象インデックス
		 * @return Transform
		 */
		public static Transform SafeFindChildren( Transform _parentT, string _name, int _idx )
		{
			int idxNow = 0;
			return SafeFindChildren_( _parentT, _name, _idx, ref idxNow );
		}

		/**
		 * ゲームオブジェクトから指定した名称のゲームオブジェクトを取得(再帰的に子を含む)
		 * @param Transform 指定オブジェクト
		 * @param string 対象名称
		 * @return Transform
		 */
		private static Transform SafeFindChildren_( Transform _parentT, string _name, int _idx, ref int _idxNow )
		{
			if( null == _parentT )
			{
				return (Transform)null;
			}
			// The start node's own name is checked too. A match that is skipped for its index does
			// not stop the descent, so its children are still searched and counted.
			if( _parentT.name == _name )
			{
				if( _idx == _idxNow )
				{
					return _parentT;
				}
				++_idxNow;
			}
			List<Transform> childrenTs = _parentT.GetChildren();
			foreach( Transform childT in childrenTs )
			{
				Transform resultT = SafeFindChildren_( childT, _name, _idx, ref _idxNow );
				if( null != resultT )
				{
					return resultT;
				}
			}
			return (Transform)null;
		}

		/**
		 * Component->GameObjectの取得
		 * @param Transform 対象トランスフォーム
		 * @return ゲームオブジェクト(ない場合はnull)
		 */
		public static GameObject SafeGetGameObject( Transform _t )
		{
			return ( null != _t ) ? _t.gameObject : null;
		}

		/**
		 * ゲームオブジェクトの子の状態を設定
		 * @param Transform ゲームオブジェクト
		 * @return なし
		 */
		public static void SetActiveChildren( Transform _parentT, bool _isActive )
		{
			// _parentT must not be null. Only entries in the list from GetChildren are switched;
			// an entry equal to the parent itself is left alone.
			List<Transform> childrenTs = _parentT.GetChildren();
			foreach( Transform childT in childrenTs )
			{
				if( _parentT == childT )
				{
					continue;
				}
				childT.gameObject.SetActive( _isActive );
			}
		}

		/**
		 * トランスフォーム初期化
		 * @param Transform ゲームオブジェクト
		 * @return なし
		 */
		public static void IdentityLocalSRT( Transform _t )
		{
			// Afterwards the object sits exactly on its parent's origin, with no rotation and unit
			// scale.
			_t.localPosition = Vector3.zero;
			_t.localRotation = Quaternion.identity;
			_t.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
		}

		/**
		 * ゲームオブジェクトの安全な生成
		 * @param UnityEngine.Object オリジナルゲームオブジェクト
		 * @return ゲームオブジェクト
		 */
		public static GameObject SafeInstantiate( Object _org )
		{
			// A null original gives null without calling Instantiate. A clone that is not a
			// GameObject also gives null, because of the as-cast.
			return ( null != _org ) ? Object.Instantiate( _org ) as GameObject : null;
		}

		/**
		 * ゲームオブジェクトの安全な生成
		 * @param UnityEngine.Object オリジナルゲームオブジェクト
		 * @param UnityEngine.Vector3 位置
		 * @return ゲームオブジェクト
		 */
		public static GameObject SafeInstantiate( Object _org, Vector3 _pos )
		{
			return ( null != _org ) ? Object.Instantiate( _org, _pos, Quaternion.identity ) as GameObject : null;
		}

		/**
		 * ゲームオブジェクトの安全な生成
		 * @param UnityEngine.Object オリジナルゲームオブジェクト
		 * @param UnityEngine.Vector3 位置
		 * @param UnityEngine.Quaternion 角度
		 * @return ゲームオブジェクト
		 */
		public static GameObject SafeInstantiate( Object _org, Vector3 _pos, Quaternion _rot )
		{
			return ( null != _org ) ? Object.Instantiate( _org, _pos, _rot ) as GameObject : null;
		}

		/**
		 * UIレンダー情報の深度を取得(深度範囲)
		 * @param GameObject ゲームオブジェクト
		 * @return 結果
		 */
		public static bool GetNGUIDepthRange( GameObject _go, ref int _min, ref int _max )
		{
			// true makes inactive widgets count as well. The refs are written only when at least
			// one widget exists, and then min and max start at the extreme int values so the first
			// depth replaces both. Example: depths 3, -1 and 7 give min -1 and max 7.
			UIWidget[] widgets = _go.GetComponentsInChildren<UIWidget>( true );
			if( 0 >= widgets.Length )
			{
				return false;
			}
			int min = int.MaxValue;
			int max = int.MinValue;
			foreach( UIWidget widget in widgets )
			{
				if( min > widget.depth )
				{
					min = widget.depth;
				}
				if( max < widget.depth )
				{
					max = widget.depth;
				}
			}
			_min = min;
			_max = max;
			return true;
		}

		/**
		 * UIレンダー情報の深度計算
		 * @param GameObject ゲームオブジェクト
		 * @param int 調整値
		 */
		public static void AdjustNGUIDepth( GameObject _go, int _depth )
		{
			UIWidget[] widgets = _go.GetComponentsInChildren<UIWidget>( true );
			foreach( UIWidget widget in widgets )
			{
				// Every widget, active or not, shifts by the same offset, so relative order is
				// kept; a negative _depth moves them back.
				widget.depth += _depth;
			}
		}

		/**
		 * UIパネルの深さを調整
		 * @param GameObject ゲームオブジェクト
		 * @param int 調整値
		 */
		public static void AdjustNGUIPanelDepth( GameObject _go, int _depth )
		{
			UIPanel[] panels = _go.GetComponentsInChildren<UIPanel>( true );
			foreach( UIPanel panel in panels )
			{
				// Same shift as AdjustNGUIDepth, applied to panels, including inactive ones.
				panel.depth += _depth;
			}
		}

		/**
		 * UIの親情報の変更更新
		 * @param GameObject ゲームオブジェクト
		 */
		public static void NGUIMarkParentAsChanged( this GameObject _go )
		{
			// Extension method. ParentHasChanged is called on every UIRect under the object,
			// including inactive ones.
			UIRect[] rects = _go.GetComponentsInChildren<UIRect>( true );
			for(int rectIdx = 0, rectCnt = rects.Length; rectIdx < rectCnt; ++rectIdx)
			{
				rects[rectIdx].ParentHasChanged();
			}
		}

		/**
		 * 安全な削除
		 * @param GameObject 対象オブジェクト
		 */
		public static void SafeDestroy( GameObject _go )
		{
			if( null == _go )
			{
				return;
			}
			if( null != _go.transform )
			{
				// Unity's Destroy takes effect later in the frame. Detaching first removes the
				// object from its parent's child list at once, so lookups made in the same frame
				// no longer find it there.
				_go.transform.parent = (Transform)null;
			}
			Object.Destroy( _go );
			_go = (GameObject)null;
		}

		/**
		 * ツリー表示
		 * @param GameObject 対象ゲームオブジェクト
		 */
		[System.Diagnostics.Conditional( "DEBUG_ROM" )]
		[System.Diagnostics.Conditional( "RELEASE_ROM" )]
		public static void DbgTree( GameObject _go )
		{
			// The Conditional attributes mean calls are compiled in only when DEBUG_ROM or
			// RELEASE_ROM is defined.
			if( null == _go )
			{
				return;
			}
			string str = DbgTree_( string.Empty, _go.transform, 0 );
		}

		/// <summary>
		/// Text is appended to _str in pre-order. Each level is indented by two spaces per depth.
		/// Each object gets a [G] line with its name and instance ID, then one [C] line per
		/// component with its type and ID, and then its children follow in index order.
		/// </summary>
		private static string DbgTree_( string _str, Transform _tP, int _depth )
		{
			if( null == _tP )
			{
				return _str;
			}
			string deps = string.Empty;
			for(int depsCnt = 0; depsCnt < _depth; ++depsCnt )
			{
				deps += "  ";
			}
			_str += deps + "[G]" + _tP.gameObject.name + " [" + _tP.gameObject.GetInstanceID() + "]\n";
			Component[] components = _tP.GetComponents<Component>();
			for( int compsCnt = 0; compsCnt < components.Length; ++compsCnt )
			{
				_str += deps + " [C]" + components[compsCnt].GetType().ToString() + " [" + components[compsCnt].GetInstanceID() + "]\n";
			}
			for(int childCnt = 0, max = _tP.childCount; childCnt < max; ++childCnt)
			{
				Transform childT = _tP.GetChild( childCnt );
				_str = DbgTree_( _str, childT, _depth+1 );
			}
			return _str;
		}
	}
}
