/// <summary>
/// One row of the product view table: how a product's row draws its icon and conveyor.
/// </summary>
public class ProductViewConfig {
	public string id;
	public float icon_scale;
	public string icon_sequencesprite;	// sprite name prefix of the icon's frame sequence
	public int sprite_num;	// number of frames in that sequence
	public int speed_level;	// speed level at which the conveyor runs at full speed
}
