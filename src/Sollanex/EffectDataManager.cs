/*
 * Loads the effect table from one JSON asset into a dictionary of effect entries keyed by effect
 * ID and serves it through static methods. OnInitialize sets the state to loading and starts a
 * coroutine that requests the asset and waits each frame until it exists. The coroutine then
 * builds the dictionary and marks loading complete. Lookups return a new empty entry and false
 * when the manager or the ID is missing, so callers should check IsComplete first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SolviVik;

namespace Sollanex
{

	/// <summary>
	/// <para> エフェクトの情報を保管したデータマネージャクラス</para>
	/// <para>　メソッド群 </para>
	/// <para>　　- IsComplete() データが揃っているかをboolで返答 </para>
	/// <para>　　- GetEffectParam() データを渡してくれるメソッド</para>
	/// </summary>
	public class EffectDataManager : SingletonMonoBehaviour<EffectDataManager>
	{
		#region private
		//データロード関数のコルーチン列挙子
		private IEnumerator InitCoroutine() 
		{
			ResourceManager.Load(EFFECT_PARAM);			
			while(!ResourceManager.IsExist(EFFECT_PARAM)) { yield return 0; }
			Setup();
		}

		//データ領域のセットアップメソッド
		private void Setup()
		{ 			
			// The dictionary is created only here and stays null until Setup has run.
			effectParam = new Dictionary<string, EffectParamData>();

			var json    = (SolviVik.ResourceManager.GetResTextAsset(EFFECT_PARAM)).text;
			var jsonDat = new JsonData(json);
			
			foreach (var i in jsonDat.jsonList) 
			{
				EffectParamData temp = new EffectParamData();
				temp.SetByObject(i as Dictionary<string, object>);
				// Each row is added under its own effect ID through SafeAddDictionary.
				temp.SafeAddDictionary(effectParam, temp.effectID, temp );				 									
			}

			this.LoadState = LOAD_STATE.COMPLETE;
		}

		//読み込み状態
		private enum LOAD_STATE
		{
			WAIT,
			LOADING,
			COMPLETE,
		};

		/// <summary>
		/// Starts as WAIT, the enum default, turns LOADING in OnInitialize and COMPLETE at the end
		/// of Setup.
		/// </summary>
		private LOAD_STATE LoadState;

#region  読み込みURL
///<summary>データ用URL
		private const string EFFECT_PARAM = "json/effectParam";
#endregion
#endregion

#region public
		/// <summary>
		/// システム初期化
		/// </summary>
		public override void OnInitialize ()
		{						
			this.LoadState = LOAD_STATE.LOADING;
			StartCoroutine(InitCoroutine());
		}

#region 公開用のステータス
		/// <summary>
		/// 公開用のセッターおよびゲッター			
		/// </summary>
		public static bool IsComplete()
		{
			EffectDataManager _instance = EffectDataManager.instance;
			if (_instance == null ) { return false; } 

			return (_instance.LoadState == LOAD_STATE.COMPLETE);
		}

		public static bool IsWaiting()
		{ 
			EffectDataManager _instance = EffectDataManager.instance;
			if (_instance == null ) { return false; } 

			return (_instance.LoadState == LOAD_STATE.WAIT);
		}
#endregion

#region dataList
		//データマネージャのデータリスト

		/// <summary>
		/// エフェクトパラメータのゲッター。
		/// キー:エフェクトID	値:EffectData
		/// </summary>
		/// <returns>キー:エフェクトID	値:EffectData</returns>
		private Dictionary<string, EffectParamData > effectParam {get; set;}
#endregion

#region	 公開メソッド群

		//EffectParam
		public static EffectParamData GetEffectParam(string _effectID)
		{
			EffectParamData _ret = new EffectParamData();
			// The entry passed in is replaced through the ref parameter, so the result is either
			// the stored entry or a fresh empty one.
			GetEffectParam(_effectID, ref _ret);
			return _ret;
		}
		public static bool GetEffectParam(string _effectID, ref EffectParamData _ret)
		{
			EffectDataManager _instance = EffectDataManager.instance;
			if (_instance == null) { _ret = new EffectParamData(); return false; } 

			// TryGetValue sets _ret to null when the key is missing, which is why the next line
			// replaces it with an empty entry.
			if (!_instance.effectParam.TryGetValue(_effectID, out _ret) )
			{
				_ret = new EffectParamData();
				return false;
			}

			return true;
		}

		public static EffectParamData[] EffectParamValues()
		{
			EffectDataManager _instance = EffectDataManager.instance;
			// Returns null, not an empty array, when there is no instance.
			if (_instance == null) { return null; } 
			
			var _ret = new EffectParamData[_instance.effectParam.Values.Count];

			// Copies into a new array, so callers cannot change the dictionary through it, though
			// the entries themselves are shared.
			_instance.effectParam.Values.CopyTo(_ret, 0);

			return _ret;
		}
#endregion
#endregion//公開メソッド
	};//EffectDataManager

}//Sollanex
