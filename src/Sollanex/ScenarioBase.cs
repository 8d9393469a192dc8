using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace Sollanex
{
	/// <summary>
	/// シナリオ管理基底クラス
	/// </summary>
	public class ScenarioBase
	{
		/// <summary>
		/// 処理関数
		/// </summary>
		protected delegate void Func();

		/// <summary>
		/// 基本パラメータ
		/// </summary>
		protected struct SCENARIO_PARAM
		{
			/// <summary>
			/// フラグID
			/// </summary>
			public UserFlagID.ID flagID;
			/// <summary>
			/// 処理関数
			/// </summary>
			public Func func;
			/// <summary>
			/// 発生条件のフラグID
			/// </summary>
			public UserFlagID.ID[] aryCondFlagID;

			public SCENARIO_PARAM(UserFlagID.ID _flagID, Func _func)
			{
				flagID = _flagID;
				func = _func;
				aryCondFlagID = null;
			}

			public SCENARIO_PARAM(UserFlagID.ID _flagID, Func _func, UserFlagID.ID[] _aryCondFlagID)
			{
				flagID = _flagID;
				func = _func;
				aryCondFlagID = _aryCondFlagID;
			}
		}

		/// <summary>
		/// ステップ
		/// </summary>
		protected SolviVik.Step step_ = new SolviVik.Step();
		/// <summary>
		/// 現在のインデックス
		/// </summary>
		protected int currentIdx_;
		/// <summary>
		/// 現在のフラグID
		/// </summary>
		protected UserFlagID.ID currentFlg_;
		/// <summary>
		/// フラグIDと関数をまとめたデータ群
		/// </summary>
		protected Dictionary<UserFlagID.ID, Func> dicFunc_;
		/// <summary>
		/// 基本パラメータ
		/// </summary>
		protected readonly ReadOnlyCollection<SCENARIO_PARAM> SCENARIO_PARAM_TBL;

		/// <summary>
		/// 初期化
		/// </summary>
		public ScenarioBase()
		{
			// CreateParam is virtual and runs here, in the base constructor, before any derived
			// constructor body or field initializer that depends on it; overrides must build the
			// table without relying on derived instance state.
			SCENARIO_PARAM_TBL = Array.AsReadOnly(CreateParam());
			dicFunc_ = CreateDicFunc(SCENARIO_PARAM_TBL);
			currentFlg_ = GetCurrentFlg(SCENARIO_PARAM_TBL);
		}

		/// <summary>
		/// 初期化処理
		/// </summary>
		public void InitBase()
		{
			Init();
		}

		/// <summary>
		/// 初期化
		/// 継承先で使用
		/// </summary>
		public virtual void Init()
		{
		}

		/// <summary>
		/// 破棄処理
		/// </summary>
		public void DestroyBase()
		{
			Destroy();
		}

		/// <summary>
		/// 破棄
		/// 継承先で使用
		/// </summary>
		public virtual void Destroy()
		{
		}

		/// <summary>
		/// 更新処理
		/// 継承先で使用
		/// </summary>
		public virtual void Update()
		{
		}

		/// <summary>
		/// 次のステップへ進める
		/// </summary>
		protected virtual void GoToNextStep()
		{
			step_.Init();
		}

		/// <summary>
		/// 処理すべきフラグを返す
		/// </summary>
		/// <param name="_aryFlg"></param>
		/// <returns></returns>
		protected UserFlagID.ID GetCurrentFlg(UserFlagID.ID[] _aryFlg)
		{
			foreach (var flg in _aryFlg)
			{
				if (!Work.flag.GetFlag(flg))
				{
					return flg;
				}
			}

			// Returns the first unset flag in array order, with no condition checks;
			// USER_FLAG_NULL when all are set or the array is empty.
			return UserFlagID.ID.USER_FLAG_NULL;
		}

		/// <summary>
		/// 処理すべきフラグを返す
		/// </summary>
		/// <param name="_listParam"></param>
		/// <returns></returns>
		protected UserFlagID.ID GetCurrentFlg(ReadOnlyCollection<SCENARIO_PARAM> _listParam)
		{
			// Table order is priority: the first entry whose own flag is unset and whose condition
			// flags are all set wins, even if later entries also qualify.
			foreach (var param in _listParam)
			{
				// 初回条件
				bool isQualified = true;

				// フラグIDが立っているかどうか
				var flgID = param.flagID;
				// An entry whose flag is already set counts as done and is skipped without
				// checking its conditions.
				isQualified &= !Work.flag.GetFlag(flgID);
				if (!isQualified)
				{
					continue;
				}

				// 発生条件のフラグIDが立っているか                
				var aryCondFlgID = param.aryCondFlagID;
				// A null condition array means no prerequisites; an empty array behaves the same
				// way.
				if (aryCondFlgID != null)
				{
					foreach (var flg in aryCondFlgID)
					{
						isQualified &= Work.flag.GetFlag(flg);
					}
				}

				// 条件を満たした
				if (isQualified)
				{
					return flgID;
				}
			}

			// Returned when every entry is done or blocked, including when the table is empty, as
			// it is with the default CreateParam.
			return UserFlagID.ID.USER_FLAG_NULL;
		}

		/// <summary>
		/// フラグIDと関数をまとめたデータ群を作成
		/// </summary>
		/// <param name="_listParam"></param>
		/// <returns></returns>
		protected Dictionary<UserFlagID.ID, Func> CreateDicFunc(ReadOnlyCollection<SCENARIO_PARAM> _listParam)
		{
			var dic = new Dictionary<UserFlagID.ID, Func>();

			foreach (var param in _listParam)
			{
				// Dictionary.Add throws on a repeated key, so every flagID in the table must be
				// unique or construction fails.
				dic.Add(param.flagID, param.func);
			}

			return dic;
		}

		/// <summary>
		/// 基本パラメータ
		/// </summary>
		/// <returns></returns>
		protected virtual SCENARIO_PARAM[] CreateParam()
		{
			return new SCENARIO_PARAM[] { };
		}
	}
}
