/// <summary>
/// A two-tap button: ready, primed by the first tap, confirmed by the second.
/// </summary>
public enum ButtonState
{
	ready,
	primed,
	confirmed,
}
