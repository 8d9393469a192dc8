/*
 * Gives each slot its own UIPanel so its item can draw above the other slots while it is dragged.
 * Awake puts the object on the UI layer and creates or reuses a panel at the normal depth. The
 * manager then calls SetUIPanelDepth to switch between the normal and drag depths.
 */
using UnityEngine;

namespace Sollanex
{
	// ドラッグ&ドロップ機能を持っているアイテムが持てるコンポーネント
	public class UIDragDropRootPj : UIBase
	{
		private UIDragDropPj		uiDD_ = null;								// ドラッグ&ドロップオンジェクトを管理するスクリプト *親
		private UIPanel				uiPanel_ = null;							// UIパネル

		private int					uiPanelDepthNormal_ = DEFAULT_DEPTH_NORMAL;	// UIパネルのデフォルトの深度
		private int					uiPanelDepthDrag_ = DEFAULT_DEPTH_DRAG;		// UIパネルのドラッグ時の深度

		// 変数初期化用のデータ
		private static readonly int	DEFAULT_DEPTH_NORMAL = UIDepth.PANEL.GAME + 1;	// 通常時の深度
		/// <summary>
		/// By default the dragging panel sits one step above the resting panels, which are one
		/// above UIDepth.PANEL.GAME.
		/// </summary>
		private static readonly int	DEFAULT_DEPTH_DRAG = UIDepth.PANEL.GAME + 2;	// ドラッグ時の深度


		//============================================
		protected override void Awake ()
		{
			// Runs before Init, so the panel starts at the default normal depth. Depths given to
			// Init take effect only on the next SetUIPanelDepth call.
			CreateUI();
		}


		#region 外部参照用の関数郡
		//============================================
		public void Init( UIDragDropPj _uiDD )
		{
			Init( _uiDD, DEFAULT_DEPTH_NORMAL, DEFAULT_DEPTH_DRAG );
		}

		//============================================
		public void Init( UIDragDropPj _uiDD, int _depthNormal, int _depthDrag )
		{
			uiDD_ = _uiDD;
			uiPanelDepthNormal = _depthNormal;
			uiPanelDepthDrag = _depthDrag;
		}
		#endregion

		#region プロパティ郡
		//============================================
		// ドラッグ中ではない時のパネルの深度
		public int uiPanelDepthNormal
		{
			get
			{
				return uiPanelDepthNormal_;
			}
			set
			{
				uiPanelDepthNormal_ = value;
			}
		}

		//============================================
		// ドラッグ中のパネルの深度
		public int uiPanelDepthDrag
		{
			get
			{
				return uiPanelDepthDrag_;
			}
			set
			{
				uiPanelDepthDrag_ = value;
			}
		}

		//============================================
		// 現在のパネルの深度
		public int uiPanelDepth
		{
			get
			{
				// Reads 0 when no panel exists.
				return ( null != uiPanel_ ) ? uiPanel_.depth : 0;
			}
		}


		//============================================
		public void SetUIPanelDepth( bool _isDrag )
		{
			if( null == uiPanel_ )
			{
				return;
			}

			// Does nothing until CreateUI has created the panel.
			uiPanel_.depth = ( _isDrag ) ? uiPanelDepthDrag_ : uiPanelDepthNormal_;
		}
		#endregion

		#region private 関数郡
		//============================================
		private void CreateUI()
		{
			// レイヤー
			gameObject.layer = LayerName.UI;


			// パネルのコンポーネントを追加
			UIPanel	panel = gameObject.GetComponent< UIPanel >();
			if( null == panel )
			{
				panel = gameObject.AddComponent< UIPanel >();
			}

			// A reused panel's existing depth is overwritten here.
			panel.depth = uiPanelDepthNormal_;
			uiPanel_ = panel;
		}
		#endregion
	}
}
