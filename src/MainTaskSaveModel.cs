/// <summary>
/// Persisted main task state; targetNumber -1 marks no baseline yet.
/// </summary>
public class MainTaskSaveModel
{
    public int id;
	public bool isComplete; // 是否已经领取
    public bool isActive; // 是否激活（默认为false）
	public int currentProgress;
	public int targetNumber = -1; // 初始值为-1
}
