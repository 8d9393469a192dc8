/*
 * Resets StaminaWork for debugging once it exists and again whenever JSON data arrives. Awake's
 * coroutine waits until Work and its stamina exist, caches it, sets isComplete_ and runs
 * InitDebugParam. A completed resource event deserializes the text and wraps each array entry in a
 * DebugParam before the same reset; DebugParam reads no keys, so the entries do not alter it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SolviVik;

namespace Sollanex
{
	[Serializable]
	public class DebugStaminaWork : DebugMonobehaviourBase
	{
		[Serializable]
		internal class DebugParam
		{
			public DebugParam(object _o)
			{
				Dictionary<string, object> d = _o as Dictionary<string, object>;
			}
		}

		[SerializeField]
				StaminaWork stamina_;
				object json_;
		[SerializeField]
				List<DebugParam> listParam_;

		void Awake()
		{
			StartCoroutine(InitCoroutine());
		}

		IEnumerator InitCoroutine()
		{
			while (Work.instance == null || Work.stamina == null) {
				yield return 0;
			}
			this.stamina_ = Work.stamina;

			this.isComplete_ = true;

			InitDebugParam();
		}

		void OnResDataEvent(EventBase _e)
		{
			ResourceData d = (_e.target as ResourceData);
			if (d.isComplete)
			{
				this.json_ = MiniJSON.Json.Deserialize(d.row as string);
				ParseJSONtoDebugParam(); //デシリアライズオブジェクトをDebugParamに格納
				InitDebugParam(); //StaminaWorkを初期化する
			}
		}

		void ParseJSONtoDebugParam()
		{
			if (json_ == null) {
				return;
			}
			List<object> checkList = json_ as List<object>;
			this.listParam_ = new List<DebugParam>();
			foreach (object checkObj in checkList) {
				DebugParam param = new DebugParam(checkObj);
				this.listParam_.Add(param);
			}
		}

		void InitDebugParam()
		{
			// Returns early if data arrives before the coroutine has cached stamina_.
			if (stamina_ == null) {
				return;
			}

			//初期化
			this.stamina_.Init();
			// Follows Init on every reset, from both the coroutine and the resource event.
			this.stamina_.DebugInit();
		}
	}
}
