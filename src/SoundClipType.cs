/// <summary>
/// Effect sounds; each value indexes Sound_Manager.effectClips.
/// </summary>
public enum SoundClipType
{
	/// <summary>
	/// Values count from 0 in this order, so inserting or reordering one shifts every later clip in
	/// effectClips.
	/// </summary>
	SoundClipType_ShottingBounce,
	SoundClipType_ShottingOk,
	SoundClipType_Cheer1,
	SoundClipType_Cheer2,
	SoundClipType_Cheer3,
	SoundClipType_Steal,
	SoundClipType_Start,
	SoundClipType_Shooting,
	SoundClipType_Receive,
	SoundClipType_EndWin,
	SoundClipType_EndLost,
	SoundClipType_DunkTwoHand,
	SoundClipType_Change,
	SoundClipType_AlarmCount,
	/// <summary>
	/// Index 14: an effectClips array shorter than 15 entries leaves this silent, since
	/// PlaySound_Effect skips out-of-range indexes.
	/// </summary>
	SoundClipType_AlaramFinish,
}
