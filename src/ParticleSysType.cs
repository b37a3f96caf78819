/// <summary>
/// Particle sizes 0 to 3, then Max = 4, which equals the number of members before it.
/// </summary>
public enum ParticleSysType
{
	ParticleMin,
	ParticleMid,
	ParticleMax,
	ParticleBig,
	Max
}
