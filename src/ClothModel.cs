/// <summary>
/// Where the head and the legs sit on a body sprite (CSV/cloth_config), by the body's sprite name.
/// </summary>
public class ClothModel
{
	public string body_name;

	public float head_pos_x;

	public float head_pos_y;

	public float leg_pos_x;

	public float leg_pos_y;
}
