/// <summary>
/// Free bonus setup with normal and crazy modes; the validity checks take the save model by ref, so
/// an implementation may replace the caller's copy.
/// </summary>
public interface IFreeBonusConfig
{
	void Init();

	FreeBonusViewModel FreeBonusViewModel_NormalMode { get; }

	FreeBonusViewModel FreeBonusViewModel_CrazyMode { get; }

	bool NormalModeBonusAvalid(ref FreeBonusSaveModel saveModel);

	bool CrazyModeBonusAvalid(ref FreeBonusSaveModel saveModel);

	void Save();

	void ResetFreeBonusIndex(int index);

	void ClaimFreebonus(bool isDirect);
}
