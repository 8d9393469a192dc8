/*
 * Shows a short-lived attack trail on a mesh. Init picks one of five trail textures from the
 * damage power level, gives each of the renderer's two materials its own copy of that texture, and
 * takes the tint from the attribute colour. Every frame Update calls Run, which fades the tint
 * alpha from 1 to 0 over about 0.2 seconds. At the end of the fade Run removes the mesh from the
 * caller's list, detaches the object and destroys it. OnDestroy then frees the copied textures,
 * the materials and the renderer.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Sollanex
{
	//攻撃ブレ表示
	public class BatEffParts_TargetLocusSkillChild : SolviVik.MonoBehaviourPjBase
	{
		public static string[] LOCUS_PATH = new string[]
		{
			"Textures/2D/ef_battle_atk_01",
			"Textures/2D/ef_battle_atk_02",
			"Textures/2D/ef_battle_atk_03",
			"Textures/2D/ef_battle_atk_04",
			"Textures/2D/ef_battle_atk_05",
		};

		/// <summary>
		/// Current tint alpha; Run sets it every frame from the sine curve.
		/// </summary>
		protected float nowAlpha_;
		/// <summary>
		/// Caller-owned list that holds this object's MeshFilter; Run removes the entry when the
		/// fade ends.
		/// </summary>
		protected List<MeshFilter> list_;
		protected Color color_;
		protected MeshRenderer mr_;
		/// <summary>
		/// Fade progress. It goes from 0 to just above 1 at 5 per second, so the fade lasts about
		/// 0.2 seconds.
		/// </summary>
		protected float alphaRate_;

		public virtual void Init( List<MeshFilter> _list, AttrType.ID _attr, int _dmg )
		{
			alphaRate_ = 0f;
			nowAlpha_  = 1.0f;
			list_  = _list;
			color_ = CardDataManager.GetAttrColor( _attr );
			mr_     = GetComponent<MeshRenderer>();
			string texPath = string.Empty;
			Texture tex;

			//攻撃力ランクによって貼り付けるテクスチャを変更する
			int lv = BattleDataManager.GetDmgPowLv( _dmg );
			// Levels 0 and 1 share the first texture. Any level above 5, or below 0, falls to the
			// default and uses the last texture.
			switch ( lv )
			{
			case 0: texPath = LOCUS_PATH[ 0 ]; break;
			case 1: texPath = LOCUS_PATH[ 0 ]; break;
			case 2: texPath = LOCUS_PATH[ 1 ]; break;
			case 3: texPath = LOCUS_PATH[ 2 ]; break;
			case 4: texPath = LOCUS_PATH[ 3 ]; break;
			case 5: texPath = LOCUS_PATH[ 4 ]; break;
			default: texPath = LOCUS_PATH[ 4 ]; break;
			}

			SolviVik.ResourceData res = SolviVik.ResourceManager.GetResData( texPath );
			tex = Instantiate( res.res ) as Texture;
			mr_.materials[ 0 ].mainTexture = tex;

			// The texture is instantiated a second time so each material owns a separate copy, and
			// OnDestroy destroys each one on its own.
			tex = Instantiate( res.res ) as Texture;
			mr_.materials[ 1 ].mainTexture = tex;
		}

		//===================================================
		override protected void Update()
		{
			Run();
		}

		//---------------------------------------------------
		/// <summary>
		/// アルファをサイン波で変化させ、終了時に破棄する
		/// </summary>
		//---------------------------------------------------
		protected void Run()
		{
			alphaRate_ += Time.deltaTime * 5f;

			// Trace: at rate 0, sin(180°)+1 = 1; at 0.5, sin(225°)+1 ≈ 0.29; at 1, sin(270°)+1 =
			// 0. The trail fades out smoothly.
			float alpha = Mathf.Sin( ( 180f + 90f * alphaRate_ ) * Mathf.PI / 180f ) + 1;
			nowAlpha_ = alpha;

			mr_.materials[0].SetColor("_TintColor", new Color( color_.r, color_.g, color_.b, nowAlpha_ ) );
			mr_.materials[1].SetColor("_TintColor", new Color( color_.r, color_.g, color_.b, nowAlpha_ ) );

			if(alphaRate_>1)
			{
				alphaRate_ = 1f;

				var mesh = GetComponent<MeshFilter>();
				Destroy( mesh.mesh );
				// Removing the entry keeps the shared list from holding a MeshFilter whose mesh
				// was just destroyed.
				list_.Remove( mesh );
				//この段階で親子付けを外さないと,親に付けられた何かが消えた時にこれも道連れになる
				transform.parent = null;
				Destroy( gameObject );
			}
		}

		//---------------------------------------------------
		/// <summary>
		/// 破棄処理
		/// </summary>
		private void OnDestroy()
		{
			Destroy( gameObject );
			Destroy( mr_.materials[0].mainTexture );
			Destroy( mr_.materials[1].mainTexture );
			Destroy( mr_.materials[0] );
			Destroy( mr_.materials[1] );
			Destroy( mr_ );
			mr_ = null;
		}
	}
}
