using System;
using System.Collections;
using System.Collections.Generic;
using Sollanex;

namespace SolviVik
{
	/// <summary>
	/// Pools card sprite objects per card id. The pool dictionary is static but created in
	/// OnInitialize, so the manager's Awake must run before any CreateSprite or ReleaseSprite call.
	/// </summary>
	public class SpritePoolManager : SingletonMonoBehaviour<SpritePoolManager>
	{
		/// <summary>
		/// At most 16 idle objects are kept per id; releases beyond that are destroyed.
		/// </summary>
		const int POOL_LIMIT = 16;

		static Dictionary<string, Queue<UnityEngine.Transform>> cardSpritePool;

		public override void OnInitialize()
		{
			cardSpritePool = new Dictionary<string, Queue<UnityEngine.Transform>>();
		}

		/// <summary>
		/// CreateSprite reuses the oldest pooled object for this id if there is one. Otherwise it
		/// adds a new CardSprite under _parent and calls CreateBundle, registering an empty queue
		/// the first time an id is seen.
		/// </summary>
		public static UnityEngine.GameObject CreateSprite( CardWork_Base _cardBase, UnityEngine.Transform _parent )
		{
			if( cardSpritePool.ContainsKey(_cardBase.id) )
			{
				if( cardSpritePool[_cardBase.id].Count > 0 )
				{
					return instance.OutPool( _cardBase.id, _parent );
				}
				else
				{
					CardSprite cardSprite = NGUITools.AddChild<CardSprite>( _parent.gameObject );
					cardSprite.CreateBundle( _cardBase );
					return cardSprite.gameObject;
				}
			}
			else
			{
				cardSpritePool.Add( _cardBase.id, new Queue<UnityEngine.Transform>() );
				CardSprite cardSprite = NGUITools.AddChild<CardSprite>( _parent.gameObject );
				cardSprite.CreateBundle( _cardBase );
				return cardSprite.gameObject;
			}
		}

		/// <summary>
		/// _id must be the same id the object was created with. Otherwise it would be handed out
		/// later for a different card.
		/// </summary>
		public static void ReleaseSprite( string _id, UnityEngine.Transform _cardBundle )
		{
			if( cardSpritePool.ContainsKey(_id) )
			{
				if( cardSpritePool[_id].Count < POOL_LIMIT )
				{
					instance.InPool( _id, _cardBundle );
				}
				else
				{
					NGUITools.Destroy( _cardBundle.gameObject );
				}
			}
			else
			{
				cardSpritePool.Add( _id, new Queue<UnityEngine.Transform>() );
				instance.InPool( _id, _cardBundle );
			}
		}

		private void InPool( string _id, UnityEngine.Transform _cardBundle )
		{
			// Parked objects sit under the manager, inactive, until OutPool takes them.
			_cardBundle.parent = base.transform;
			_cardBundle.gameObject.SetActive( false );
			cardSpritePool[_id].Enqueue( _cardBundle );
		}

		private UnityEngine.GameObject OutPool( string _id, UnityEngine.Transform _parent )
		{
			UnityEngine.Transform _cardBundle = cardSpritePool[_id].Dequeue();
			_cardBundle.gameObject.SetActive( true );
			// The reused object is reactivated, moved under the new parent, and its local position
			// and scale are reset.
			_cardBundle.parent = _parent;
			_cardBundle.localPosition = UnityEngine.Vector3.zero;
			_cardBundle.localScale = UnityEngine.Vector3.one;
			return _cardBundle.gameObject;
		}
	}
}
