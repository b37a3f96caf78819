using UnityEngine;

/// <summary>
/// The assets of one event's bundle: the atlases that replace the prefabs' atlases of the same name, the
/// background of the event windows and the event music.
/// </summary>
public class EventBundleModel
{
	public UIAtlas LevelAtlas;

	public UIAtlas IconAtlas;

	public UIAtlas LeaderboardAtlas;

	public Material EventBackground;

	public AudioClip EventBGM;
}
