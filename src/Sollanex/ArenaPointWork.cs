/*
 * Ties a StackWorkBase counter to one fixed item ID; Init after restore resets base state, then
 * sets limit_ to -1.
 */
using System;

using UnityEngine;

namespace Sollanex
{
	[Serializable] public class ArenaPointWork : StackWorkBase
	{
		public static string ITEM_ID { get { return "ITEM_ID_100012_00"; } }

		public ArenaPointWork() : base(ITEM_ID)
		{
		}

		/// <summary>
		/// 退避情報からリストアした際の初期化処理
		/// </summary>
		public override void Init()
		{
			base.Init();
			limit_	= -1;
		}
	}
}
