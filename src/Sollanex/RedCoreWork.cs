/*
 * Binds a StackWorkBase counter to a fixed item ID; on restore, Init resets base state and then
 * sets limit_ to -1.
 */
using System;

using UnityEngine;

namespace Sollanex
{
	[Serializable] public class RedCoreWork : StackWorkBase
	{
		public static string ITEM_ID { get { return "ITEM_ID_100003_00"; } }

		public RedCoreWork() : base(ITEM_ID)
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
