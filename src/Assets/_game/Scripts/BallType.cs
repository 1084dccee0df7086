/// <summary>
/// Names five ball kinds, from SERVE to DROP_SHOT.
/// </summary>
public enum BallType {
	SERVE,
	SMATCH,
	THROW,
	FOREHAND,
	DROP_SHOT
}
