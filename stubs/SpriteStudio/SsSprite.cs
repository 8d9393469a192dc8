// Stand-in for the 2D sprite-animation plug-in's SsSprite: counts frames; nothing is drawn.
using UnityEngine;

public class SsSprite : MonoBehaviour
{
	// The blank stand-in animation is this many frames long (two seconds at the game's frame rate).
	const float END_FRAME = 60f;

	int playedCount_;

	/// <summary>0 plays for ever, n plays n times.</summary>
	public int PlayCount = 1;
	public float Speed = 1f;
	public float _animeFrame;

	public bool IsPlaying() { return PlayCount == 0 || playedCount_ < PlayCount; }

	void Update()
	{
		if( !IsPlaying() ) return;
		_animeFrame += Speed;
		if( _animeFrame < END_FRAME ) return;
		playedCount_++;
		if( IsPlaying() ) _animeFrame -= END_FRAME;
		else _animeFrame = END_FRAME;
	}
}
