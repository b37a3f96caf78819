using System.Collections;
using UnityEngine;

/// <summary>
/// Loads the bundle of an event map ("event_" + id) and releases it. EventBundleModel is null while no
/// bundle is loaded. There are no asset bundles here: the atlases are blank ones under an object kept
/// across scene loads, the background and music are read from Resources/event_&lt;id&gt;/.
/// </summary>
public class AssetBundleManager : Singleton<AssetBundleManager>
{
	private const string BUNDLE_PREFIX = "event_";

	private GameObject _bundleRoot;

	public EventBundleModel EventBundleModel { get; private set; }

	public IEnumerator LoadEventBundle(int eventId)
	{
		string bundleName = BUNDLE_PREFIX + eventId;
		_bundleRoot = new GameObject(bundleName);
		Object.DontDestroyOnLoad(_bundleRoot);
		EventBundleModel model = new EventBundleModel();
		model.LevelAtlas = LoadAtlas("LevelAtlas");
		model.IconAtlas = LoadAtlas("IconAtlas");
		model.LeaderboardAtlas = LoadAtlas("Leaderboard");
		model.EventBackground = Resources.Load<Material>(bundleName + "/EventBackground");
		model.EventBGM = Resources.Load<AudioClip>(bundleName + "/EventBGM");
		EventBundleModel = model;
		yield break;
	}

	/// <summary>The atlas keeps the name it replaces, so swapping it in again finds it.</summary>
	private UIAtlas LoadAtlas(string atlasName)
	{
		GameObject go = new GameObject(atlasName);
		go.transform.SetParent(_bundleRoot.transform, false);
		return go.AddComponent<UIAtlas>();
	}

	public IEnumerator Dispose()
	{
		if (_bundleRoot != null)
		{
			Object.Destroy(_bundleRoot);
			_bundleRoot = null;
		}
		EventBundleModel = null;
		yield return Resources.UnloadUnusedAssetsAsync();
	}
}
