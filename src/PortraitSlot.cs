/// <summary>
/// Index into the dialog's four portrait slots: two on each side, outer and inner.
/// </summary>
public enum PortraitSlot
{
	outerLeft,
	innerLeft,
	innerRight,
	outerRight,
}
