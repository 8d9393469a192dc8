/*
 * Exposes every user and local flag as name/value pairs in the inspector and keeps them in two-way
 * sync with Work.flag. The coroutine waits for Work and its flag store, then builds both lists
 * from FlagDataManager's name lists, pairing each name with its current value. OnValidate pushes
 * inspector edits into the store, and Update pulls store values back every frame. An edit survives
 * only because OnValidate writes it before the next Update reads it back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SolviVik;

namespace Sollanex
{
	[Serializable]
	public class DebugFlagWork : DebugMonobehaviourBase
	{
		[SerializeField]
				List<DebugFlagParam> userFlg_ = new List<DebugFlagParam>();
		[SerializeField]
				List<DebugFlagParam> localFlg_ = new List<DebugFlagParam>();

		void Awake()
		{
			StartCoroutine(InitCoroutine());
		}

		IEnumerator InitCoroutine()
		{
			while (Work.instance == null || Work.flag == null) {
				yield return 0;
			}

			List<string> listName = null;
			
			listName = FlagDataManager.GetUserFlagIDList();
			foreach (string name in listName) {
				UserFlagID.ID id = UserFlagID.NAME_TO_ID(name);
				DebugFlagParam fp = new DebugFlagParam(name, Work.flag.GetFlag(id));
				this.userFlg_.Add(fp);
			}

			listName = FlagDataManager.GetLocalFlagIDList();
			foreach (string name in listName) {
				LocalFlagID.ID id = LocalFlagID.NAME_TO_ID(name);
				DebugFlagParam fp = new DebugFlagParam(name, Work.flag.GetFlag(id));
				this.localFlg_.Add(fp);
			}

			this.isComplete_ = true;
		}

		/// <summary>
		/// Writes every listed flag, not only the one that was edited, converting each name back to
		/// its ID.
		/// </summary>
		void OnValidate()
		{
			foreach (DebugFlagParam fp in userFlg_) {
				UserFlagID.ID id = UserFlagID.NAME_TO_ID(fp.name);
				Work.flag.SetFlag( id, fp.value );
			}

			foreach (DebugFlagParam fp in localFlg_) {
				LocalFlagID.ID id = LocalFlagID.NAME_TO_ID(fp.name);
				Work.flag.SetFlag( id, fp.value );
			}
		}

		override protected void Update()
		{
			foreach (DebugFlagParam fp in userFlg_) {
				UserFlagID.ID id = UserFlagID.NAME_TO_ID(fp.name);
				fp.value = Work.flag.GetFlag(id);
			}

			foreach (DebugFlagParam fp in localFlg_) {
				LocalFlagID.ID id = LocalFlagID.NAME_TO_ID(fp.name);
				fp.value = Work.flag.GetFlag(id);
			}

		}
	}
}
