using System;
using UnityEngine;

/// <summary>
/// Flies a burst of reward particles from this effect to a target, launched one after another: each
/// arrival reports the number arrived so far, and the finish callback runs after the last one. The
/// particles are art only, so the path keeps their timing: every one takes _flyTime to arrive.
/// </summary>
public class ParticlePath : MonoBehaviour
{
	[SerializeField] private int _particleMaxNum = 10;
	[SerializeField] private float _flyTime = 0.8f;
	[SerializeField] private float _launchInterval = 0.05f;

	public Action<int> OnParticleArriveTarget;

	private Action _onFinished;
	private float _elapsed;
	private int _arrivedNum;
	private bool _playing;

	public void SetParticleMaxNum(int num)
	{
		_particleMaxNum = num;
	}

	public void BeginParticlePath(Vector3 targetPos, Action onFinished)
	{
		_onFinished = onFinished;
		_elapsed = 0;
		_arrivedNum = 0;
		_playing = true;
	}

	void Update()
	{
		if (!_playing)
		{
			return;
		}
		_elapsed += Time.deltaTime;
		// Particle i leaves at i * _launchInterval and reaches the target _flyTime later.
		while (_arrivedNum < _particleMaxNum && _elapsed >= _arrivedNum * _launchInterval + _flyTime)
		{
			_arrivedNum++;
			if (OnParticleArriveTarget != null)
			{
				OnParticleArriveTarget(_arrivedNum);
			}
		}
		if (_arrivedNum >= _particleMaxNum)
		{
			_playing = false;
			if (_onFinished != null)
			{
				_onFinished();
			}
		}
	}
}
