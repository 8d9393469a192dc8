/*
 * StackWorkBase counter for a caller-supplied item ID; its restore-time Init sets limit_ to -1
 * after base.Init().
 */
using System;

using UnityEngine;

namespace Sollanex
{
	[Serializable] public class CardFragmentWork : StackWorkBase
	{
		public CardFragmentWork(string _itemID) : base(_itemID)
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
