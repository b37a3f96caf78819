// Stand-in for UnityEngine.ParticleSystem with its main module: it records plays and stops, keeps the start
// colour, and each burst is over at once; nothing is drawn.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		[SerializeField]
		private Color m_startColor = Color.white;

		/// <summary>Stand-in record: how many times Play and Stop were called.</summary>
		public int PlayCount { get; private set; }

		public int StopCount { get; private set; }

		public MainModule main => new MainModule(this);

		public void Play() => PlayCount++;

		public void Stop() => StopCount++;

		public struct MainModule
		{
			private readonly ParticleSystem m_system;

			internal MainModule(ParticleSystem system)
			{
				m_system = system;
			}

			public MinMaxGradient startColor
			{
				get { return m_system.m_startColor; }
				set { m_system.m_startColor = value.color; }
			}
		}

		public struct MinMaxGradient
		{
			public MinMaxGradient(Color color)
			{
				this.color = color;
			}

			public Color color { get; set; }

			public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
		}
	}
}
