using UnityEngine;

/// <summary>
/// One step of a guide (tutorial), a row of CSV/guide_step. id is the guide, stepid the step
/// (guide id * 1000 + step number); next_step_id is the step after it, 0 for the last one.
/// The step points at the object found at guide_obj_path, whose child click_btn_path takes the
/// click; mask, arrow (ArrowDir as int) and character dialog frame it. check_type and
/// trigger_condition are what GuideCheckManager checks while the step shows. guide_delay is in
/// frames at 60 a second, delay_next in seconds.
/// </summary>
public class GuideModel
{
	public int id;

	public int stepid;

	public int next_step_id;

	public GuideCheckType check_type;

	public string trigger_condition;

	public GuideViewType view_type;

	public string guide_obj_path;

	public string click_btn_path;

	public bool show_mask;

	public MaskType mask_type;

	public float min_mask_radius;

	public float max_mask_radius;

	public Vector3 rect_mask;

	public Vector3 click_area_offset;

	public ClickEventType click_event_type;

	public int arrow_dir;

	public Vector3 arrow_offset;

	public GuideCharacterDialogType character_dialog_type;

	public string dialog_text;

	public Vector3 dialog_offset;

	public int guide_delay;

	public float delay_next;

	public bool delay_hide_mask;

	public string event_log;
}
