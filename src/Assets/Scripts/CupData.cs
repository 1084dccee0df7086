/// <summary>
/// Holds one cup's settings and progress as plain settable properties: title, court type, tier,
/// entry and prize amounts, play status, locked flag, completion value, win-streak flag, and match
/// win and loss counts. The constructor copies each argument into its property without checks.
/// </summary>
public class CupData {

	public CupData( string title, int courtType, int tier, int entry, int prize, int playStatus, bool locked, int completition, bool winStreak, int matchWin, int matchLost)
	{
		Title = title;
		CourtType = courtType;
		Tier = tier;
		Entry = entry;
		Prize = prize;
		PlayStatus = playStatus;
		Locked = locked;
		Completition = completition;

		WinStreak = winStreak;
		MatchWin = matchWin;
		MatchLost = matchLost;
	}
	
	public string Title { get; set; }
	public int CourtType { get; set; }
	public int Tier { get; set; }
	public int Entry { get; set; }
	public int Prize  { get; set; }
	public int PlayStatus { get; set; }
	public bool Locked { get; set; }
	public int Completition { get; set; }
	
	public bool WinStreak { get; set; }
	public int MatchWin  { get; set; }
	public int MatchLost { get; set; }
}
