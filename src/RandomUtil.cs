using System.Collections.Generic;

/// <summary>
/// Draws by weight: each object's chance is its weight over the sum of the weights.
/// </summary>
public static class RandomUtil
{
	public class RandomObject
	{
		public int weight;

		public int value;

		public RandomObject(int weight, int value)
		{
			this.weight = weight;
			this.value = value;
		}
	}

	/// <summary>The value of the drawn object; 0 when no object has weight.</summary>
	public static int GetRandomNumberByWeight(List<RandomObject> objects)
	{
		int total = 0;
		foreach (RandomObject obj in objects)
		{
			total += obj.weight;
		}
		if (total <= 0)
		{
			return 0;
		}
		int draw = UnityEngine.Random.Range(0, total);
		foreach (RandomObject obj in objects)
		{
			if (draw < obj.weight)
			{
				return obj.value;
			}
			draw -= obj.weight;
		}
		return 0;
	}
}
