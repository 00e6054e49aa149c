/// <summary>
/// A tappable object that InputEventTrigger finds with GetComponent and sends touch phases to
/// (BgObjEvent in the rooms, EscapeSystem.Up3DObjEvent in the close-ups).
/// </summary>
public interface IObjEvent
{
	/// <summary>
	/// 0 = 2D, 1 = 3D, ObjType.Flame = a frame that gets a short lockout after each down and up.
	/// </summary>
	int type { get; }

	void ButtonDown();
	void ButtonUp();
	void ButtonMove();
	void ButtonMoved();
}

/// <summary>
/// IObjEvent.type values beyond BgObjEvent's 0 (2D) and 1 (3D).
/// </summary>
public static class ObjType
{
	public const int Flame = 2;
}
