/// <summary>
/// Main task config adding prize type and '_'-separated reward amounts.
/// </summary>
public class MainTaskModel : TaskModel
{
	public int prize_type;
	public string prize_content;
}
