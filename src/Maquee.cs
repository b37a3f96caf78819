using UnityEngine;

/// <summary>
/// The ring of lamps around a prize wheel: its child lamps blink in two alternating sets, slowly while
/// the wheel waits and fast while it spins.
/// </summary>
public class Maquee : MonoBehaviour
{
	private const float NORMAL_INTERVAL = 0.5f;
	private const float FAST_INTERVAL = 0.1f;

	private float interval = NORMAL_INTERVAL;
	private float elapsed;
	private bool evenLit;

	public void NormalMaquee()
	{
		interval = NORMAL_INTERVAL;
	}

	public void FastMaquee()
	{
		interval = FAST_INTERVAL;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < interval)
		{
			return;
		}
		elapsed = 0;
		evenLit = !evenLit;
		for (int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).gameObject.SetActive((i % 2 == 0) == evenLit);
		}
	}
}
