/// <summary>
/// What an empty-dialog cinematic step does with its tile.
/// </summary>
public enum TileAction
{
	closeDialog,
	centerCamera,
	flashTile,
	restrictInput,
	advanceCinematicOnFingerDown,
	tutorialArrow,
	constantFlash,
	stopFlashing,
	moveUnit,
}
