/// <summary>
/// Two court positions a value can take: the baseline or the net.
/// </summary>
public enum FieldPos {
	BASELINE,
	NET
}
