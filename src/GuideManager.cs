using System.Collections.Generic;
using Jalsarix;
using LitJson;
using UnityEngine;

/// <summary>
/// The guide (tutorial) steps of CSV/guide_step and which of them the player has finished
/// (saved). GuideView runs a guide step by step and reports back here. A guide starts when its
/// first unfinished step's check type comes about: FirstInGame at the main screen's first show,
/// OpenView/FirstOpenView when its window opens (57), MapCanUnlock when the map list points at a
/// map (156).
/// </summary>
public class GuideManager : Singleton<GuideManager>
{
	private const string FINISHED_STEPS_KEY = "FinishedGuideSteps";

	private List<GuideModel> guideModels;

	private List<int> finishedSteps;

	public GuideManager()
	{
		guideModels = Singleton<InstanceManager>.Instance.CSVModelManager.GuideModels;
		string json = PlayerPrefs.GetString(FINISHED_STEPS_KEY, "");
		finishedSteps = string.IsNullOrEmpty(json) ? new List<int>() : JsonMapper.ToObject<List<int>>(json);
		NotificationManager.Instance.RegisterListener(57u, OnWindowShown);
		NotificationManager.Instance.RegisterListener(156u, OnMapCanUnlock);
	}

	private void OnWindowShown(Notification notification)
	{
		WindowID windowID = (WindowID)notification.param[0];
		if ((bool)notification.param[1])
		{
			TryStartGuide(GuideCheckType.FirstOpenView, ((int)windowID).ToString());
		}
		TryStartGuide(GuideCheckType.OpenView, ((int)windowID).ToString());
	}

	private void OnMapCanUnlock(Notification notification)
	{
		TryStartGuide(GuideCheckType.MapCanUnlock, notification.param[0].ToString());
	}

	/// <summary>
	/// Shows the unfinished steps of the first guide whose next step has this check type and
	/// condition; one guide at a time.
	/// </summary>
	public void TryStartGuide(GuideCheckType checkType, string triggerCondition)
	{
		if (GameUIUtils.IsShowWindow(WindowID.WindowID_GuideView))
		{
			return;
		}
		foreach (GuideModel model in guideModels)
		{
			if (CheckHasFinishedStepGuide(model.stepid) || model.check_type != checkType || (model.trigger_condition ?? "") != triggerCondition)
			{
				continue;
			}
			List<GuideModel> steps = guideModels.FindAll(step => step.id == model.id && !CheckHasFinishedStepGuide(step.stepid));
			if (steps[0] == model)
			{
				ShowWindowData showWindowData = new ShowWindowData();
				showWindowData.contextData = new WindowContextData_Params { param = steps };
				GameUIUtils.OnShowWindow(WindowID.WindowID_GuideView, showWindowData);
				return;
			}
		}
	}

	public GuideModel GetGuideModelByGuideStepId(int stepId)
	{
		return guideModels.Find(model => model.stepid == stepId);
	}

	public bool CheckhasNextStepGuide(int stepId)
	{
		GuideModel model = GetGuideModelByGuideStepId(stepId);
		return model != null && GetGuideModelByGuideStepId(model.next_step_id) != null;
	}

	public bool CheckHasFinishedStepGuide(int stepId)
	{
		return finishedSteps.Contains(stepId);
	}

	public void FinishStepGuide(int stepId)
	{
		if (!finishedSteps.Contains(stepId))
		{
			finishedSteps.Add(stepId);
			PlayerPrefs.SetString(FINISHED_STEPS_KEY, JsonMapper.ToJson(finishedSteps));
		}
	}

	/// <summary>
	/// A step of guide id was clicked through; the views waiting on a step hear its id
	/// (NOTI_ACTION_GUIDE).
	/// </summary>
	public void OnFinishStepGuide(int id, int stepId)
	{
		FinishStepGuide(stepId);
		NotificationManager.Instance.SendNotification(NotificationDefine.NOTI_ACTION_GUIDE, stepId);
	}

	/// <summary>
	/// Ends guide id, done or cut short: all its steps count as finished, so it does not come back.
	/// </summary>
	public void OnGuideEnd(int id)
	{
		List<GuideModel> steps = guideModels.FindAll(step => step.id == id);
		foreach (GuideModel model in steps)
		{
			FinishStepGuide(model.stepid);
		}
		CloseGuide();
		// A map guide sent the player on to the maps: the map button's markers are checked again.
		if (steps.Count > 0 && steps[0].check_type == GuideCheckType.MapCanUnlock)
		{
			NotificationManager.Instance.SendNotification(50u, (int)GuideEnum.duckToStreet);
		}
	}

	public void CloseGuide()
	{
		GameUIUtils.OnCloseWindow(WindowID.WindowID_GuideView);
	}

	public void GuideEventLog(string eventLog)
	{
		if (!string.IsNullOrEmpty(eventLog))
		{
			Singleton<EventLogger>.Instance.LogEventTotal("guide", "action", eventLog);
		}
	}
}
