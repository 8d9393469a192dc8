/*
 * Rebuilds a label each frame, even in the editor, showing the platform and the application's data
 * paths. Once the game root is running, it also adds the current game time in UTC and in JST.
 */
using UnityEngine;
using SolviVik;

namespace Sollanex{
//======================================================================
/// DebugMenuResInfo
//======================================================================
[ExecuteInEditMode]
public class DebugMenuResInfo : MonoBehaviourPjBase
{
	public UILabel label_;

	//-------------------------------------------------------
	//! @name protected func
	//-------------------------------------------------------
	protected override void Update ()
	{
		if( null == label_ ){ return; }

		string str = string.Empty;
		
		str += "Platform: "+ Application.platform.ToString();
		str += "\n";
		str += "\n";
		
		str += "dataPath:\n  " + Application.dataPath;
		str += "\n";
		str += "\n";
		
		str += "streamingAssetsPath:\n  "  + Application.streamingAssetsPath;
		str += "\n";
		str += "\n";
		
		str += "persistentDataPath:\n  "  + Application.persistentDataPath;
		str += "\n";
		str += "\n";

		// Time lines appear only while the game root runs, and each one is empty when GameTime has
		// no instance.
		if( GameRootManager.isRun ){
			str += "UTC : "+ (
				(null != GameTime.instance)? GameTime.now.ToString(): string.Empty
			);
			
			str += "\n";
			// JST is UTC shifted by nine hours, and the TimeSpan constructor reads the product as
			// ticks.
			str += "JST : "+ (
				(null != GameTime.instance)? GameTime.now.ToOffset( new System.TimeSpan(TimeUtil.NSEC_HOUR*9) ).ToString(): string.Empty
			);
		}
		
		label_.text = str;
	}
}
}
