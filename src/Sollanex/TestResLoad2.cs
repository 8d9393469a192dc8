/*
 * Adds a `ResourceManager` at start, then runs a coroutine that requests a message JSON and a card
 * frame texture. It polls once per frame until both resources exist. It then reads the text asset
 * and adds a `UI2DSprite` built from the whole texture, sized to that texture.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Sollanex{
	public class TestResLoad2 : MonoBehaviour{
		public TestResLoad2(){
		}
		private void Start(){
			// The manager component is added before the coroutine issues any load request.
			this.gameObject.AddComponent<SolviVik.ResourceManager>();

			StartCoroutine( InitCoroutine() );
		}

		private void Update(){
		}

		private IEnumerator InitCoroutine(){
			SolviVik.ResourceManager.Load( "json/message/MessageData_card_jpn" );
			SolviVik.ResourceManager.Load( "Image/Card/Frame/dark_card01" );

			while( false == SolviVik.ResourceManager.IsExist( "json/message/MessageData_card_jpn" ) ){
				// Yielding 0 waits one frame before checking again.
				yield return 0;
			}
			while( false == SolviVik.ResourceManager.IsExist( "Image/Card/Frame/dark_card01" ) ){
				yield return 0;
			}
			TextAsset _txtAsset = SolviVik.ResourceManager.GetResTextAsset( "json/message/MessageData_card_jpn" );

			UI2DSprite _sp = this.gameObject.AddComponent<UI2DSprite>();
			Texture2D _tex = SolviVik.ResourceManager.GetResTexture2D( "Image/Card/Frame/dark_card01" );
			// The rect spans the whole texture and the pivot is (0,0).
			_sp.sprite2D = Sprite.Create(_tex, new Rect( 0.0f, 0.0f, _tex.width, _tex.height ), new Vector2( 0.0f, 0.0f ) );
			// Dimensions are set to the sprite's texture size, so the sprite displays at the
			// texture's pixel size.
			_sp.SetDimensions( _sp.mainTexture.width, _sp.mainTexture.height );

		}
	}
}
