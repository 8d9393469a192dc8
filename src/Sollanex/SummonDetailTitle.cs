/*
 * Exposes the text of a rate label and a text label as string properties that read and write those
 * labels directly.
 */
using UnityEngine;

namespace Sollanex {
	public class SummonDetailTitle : MonoBehaviour {
		[SerializeField]
		private UILabel rateLavel;
		[SerializeField]
		private UILabel textLavel;

		public string rateLavelText{
			set{
				rateLavel.text = value;
			}
			get{
				return rateLavel.text;
			}
		}

		public string textLavelText{
			set{
				textLavel.text = value;
			}
			get{
				return textLavel.text;
			}
		}
	}
}
