using Jalsarix;

/// <summary>
/// Whether a guide step may still show. The check types name what starts a guide; while a step
/// shows, a step tied to a window (OpenView, FirstOpenView: trigger_condition is the WindowID)
/// needs that window open, and the others hold.
/// </summary>
public class GuideCheckManager : Singleton<GuideCheckManager>
{
	public bool CheckGuide(GuideModel model)
	{
		switch (model.check_type)
		{
			case GuideCheckType.OpenView:
			case GuideCheckType.FirstOpenView:
				return GameUIUtils.IsShowWindow((WindowID)int.Parse(model.trigger_condition));
		}
		return true;
	}
}
