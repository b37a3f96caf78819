using System;
using UnityEngine;

/// <summary>
/// Counts the number on its UILabel to a new value over DURATION seconds, or sets it at once.
/// </summary>
public class ChangeNumber : MonoBehaviour
{
	private const float DURATION = 0.5f;

	private UILabel label;
	private int fromNum;
	private int toNum;
	private float time = -1f;	// < 0: no count running
	private Action onFinished;

	void Awake()
	{
		label = GetComponent<UILabel>();
	}

	/// <summary>
	/// Counts from the number shown to num and then calls onFinished. While a count runs it only
	/// takes the new target, unless restart starts it over from the number shown.
	/// </summary>
	public void ChangeToNum(int num, Action onFinished = null, bool restart = false)
	{
		if (time < 0f || restart)
		{
			int.TryParse(label.text, out fromNum);
			time = 0f;
		}
		toNum = num;
		this.onFinished = onFinished;
	}

	public void ChangeToNummmediately(int num)
	{
		time = -1f;
		onFinished = null;
		toNum = num;
		label.text = num.ToString();
	}

	void Update()
	{
		if (time < 0f)
		{
			return;
		}
		time += Time.deltaTime;
		if (time < DURATION)
		{
			label.text = ((int)Math.Round(fromNum + (toNum - fromNum) * (double)(time / DURATION))).ToString();
			return;
		}
		Action finished = onFinished;
		ChangeToNummmediately(toNum);
		if (finished != null)
		{
			finished();
		}
	}
}
