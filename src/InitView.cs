/*
 * Loading screen that fills a progress image and a percentage label while MainScene loads, then
 * activates it. A first loop advances a simulated progress until CanEnter allows entry or the wait
 * limit passes. A second loop follows the real async load with scene activation held back. Before
 * activation, an empty stored version code marks a new user, and the current app version is then
 * stored.
 */
using System.Collections;
using Logic.Localization;
using Jalsarix;
using UnityEngine;
using UnityEngine.SceneManagement;

public class InitView : MonoBehaviour
{
	[SerializeField]
	private UISprite loadingImg;

	[SerializeField]
	private UILabel loadingLabel;

	[SerializeField]
	private GameObject AndroidLogo;

	[SerializeField]
	private GameObject IOSLogo;

	private float currentTime;

	private float MaxWaitTime = 10f;

	private void Awake()
	{
		// Only the Android logo is turned on here; IOSLogo is never touched.
		AndroidLogo.SetActive(value: true);
	}

	private void Start()
	{
		StartCoroutine(LoadAsynchronously("MainScene"));
	}

	private IEnumerator LoadAsynchronously(string scenename)
	{
		UpdateLoadingImpresstion(0f);
		float showProgress = 0f;
		float actualProgress = 0f;
		while (Time.time - currentTime < MaxWaitTime)
		{
			if (CanEnter())
			{
				break;
			}
			if (actualProgress < 0.7f)
			{
				actualProgress += 0.001f;
			}
			if (actualProgress < 1f || showProgress < 0.99f)
			{
				// Moves the shown value a deltaTime fraction toward the target, for example 0.5
				// toward 1.0 at a deltaTime of 0.016 gives 0.508.
				showProgress = Mathf.Lerp(showProgress, actualProgress, Time.deltaTime);
				UpdateLoadingImpresstion(showProgress);
				yield return new WaitForEndOfFrame();
				continue;
			}
			break;
		}
		MonoSingleton<LocalizationManager>.Instance.InitLocalization(LanguageEnum.CN);
		AsyncOperation operation = SceneManager.LoadSceneAsync(scenename);
		// With activation held back, Unity stops the reported progress at 0.9 and isDone stays
		// false, so this loop ends through the break below.
		operation.allowSceneActivation = false;
		while (!operation.isDone)
		{
			if (operation.progress < 0.9f)
			{
				if (operation.progress >= actualProgress)
				{
					actualProgress = operation.progress;
				}
			}
			else
			{
				// Past 0.9 the target grows by 0.01 a frame; the loop breaks once it reaches 1 and
				// the shown value reaches 0.99.
				actualProgress += 0.01f;
			}
			if (actualProgress < 1f || showProgress < 0.99f)
			{
				showProgress = Mathf.Lerp(showProgress, actualProgress, Time.deltaTime);
				UpdateLoadingImpresstion(showProgress);
				yield return new WaitForEndOfFrame();
				continue;
			}
			break;
		}
		UpdateLoadingImpresstion(1f);
		string versionCode = Jalsarix.Singleton<CommonDataManager>.Instance.VersopnCode;
		// An empty stored version code is taken as a new install and turns on both new-user flags;
		// storing Application.version next means later launches skip this.
		if (string.IsNullOrEmpty(versionCode))
		{
			Jalsarix.Singleton<CommonDataManager>.Instance.CanApplyMapLevelForNewUser = true;
			Jalsarix.Singleton<CommonDataManager>.Instance.CanApplyNumericalCategoryForNewUser = true;
		}
		Jalsarix.Singleton<CommonDataManager>.Instance.VersopnCode = Application.version;
		yield return new WaitForEndOfFrame();
		operation.allowSceneActivation = true;
	}

	private bool CanEnter()
	{
		return true;
	}

	private void UpdateLoadingImpresstion(float progress)
	{
		loadingImg.fillAmount = progress;
		// Rounds up, so 0.505 shows as 51% and any value above zero shows at least 1%.
		loadingLabel.text = $"{Mathf.CeilToInt(progress * 100f)}%";
	}
}
