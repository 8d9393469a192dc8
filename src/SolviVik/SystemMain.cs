/*
 * Persistent singleton that turns off vSync so the target frame rate from GameConfig applies, then
 * creates a GameMain object under its own transform.
 */
using UnityEngine;

namespace SolviVik
{
	public class SystemMain : SingletonMonoBehaviour<SystemMain>
	{
		public override void OnInitialize()
		{
			var size = Screen.currentResolution;

			GameObject.DontDestroyOnLoad(gameObject);

			QualitySettings.vSyncCount = 0;
			Application.targetFrameRate = (int)Sollanex.GameConfig.FRAME_RATE;

			PjTransformExtention.SafeCreateGameObjectAndAddComponent<Sollanex.GameMain>(transform);
		}

		public override void OnFinalize()
		{
		}

		protected override void Update()
		{
		}
	}
}
