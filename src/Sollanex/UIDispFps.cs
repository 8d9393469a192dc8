namespace Sollanex
{
	using UnityEngine;
	using SolviVik;

	/*!
	 * @brief  UIを使ったFps表示
	 */
	public class UIDispFps : MonoBehaviourPjBase
	{
		float dispFreq_;
		UILabel uiLabel_;
		
		// Use this for initialization
		void Awake()
		{
			uiLabel_ = GetComponent<UILabel>();
			uiLabel_.text = string.Empty;
		}
		
		// Use this for initialization
		void Start()
		{
		}
		
		// Update is called once per frame
		void Update()
		{
			// Uses unscaled time, so a paused or slowed game still updates the readout.
			dispFreq_ += Time.unscaledDeltaTime;
			if (dispFreq_ >= 0.3f)
			{
				dispFreq_ = 0.0f;
				// The value comes from one frame's delta, not an average over the 0.3 s window.
				uiLabel_.text = "FPS:" + ((int)(1.0f / Time.unscaledDeltaTime)).ToString();
			}
		}
	}
}
