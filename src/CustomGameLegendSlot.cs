/*
 * A menu slot for one legend in a custom game, holding that slot's settings: player status, team,
 * power setting and handicap. Update animates the slot against MenuBrain's shared
 * selectedCustomLegend. An unselected slot returns home while nothing is selected, and drops
 * toward y -10 while another slot is selected. A selected slot flies to selectedPosition.
 * updateInfo redraws the portrait, icons and handicap text from the current field values and the
 * database legend entry.
 */
using UnityEngine;

public class CustomGameLegendSlot : MonoBehaviour{
	public Transform iconGroup;
	public TextMesh handicapText;
	public SpriteRenderer[] iconRenderers;
	public Sprite[] playerSprites;
	public Sprite[] teamSprites;
	public Sprite[] powerSprites;
	
	public Transform myTransform;
	
	public LegendEnum myLegend;
	public Renderer myPortraitRenderer;
	
	public MenuBrain menuBrain;
	
	public PlayerStatus playerStatus;
	public int team;
	public LegendPowerSetting legendPowers;
	public int handicap;
	
	public Vector3 defaultPosition;
	public Transform selectedPosition;
	public bool selected;
	public bool grabHarvey;
	
	void Start() {
		// Captured once so the slot has a home to ease back to after being deselected.
		defaultPosition = myTransform.localPosition;
		// Swaps to Undertaker only when his legend has a nonzero level.
		if (grabHarvey && menuBrain.DB.legends[(int)LegendEnum.Undertaker].level != 0) {
			myLegend = LegendEnum.Undertaker;
		}
	}
	void Update () {
		// Slots at or below local y -40 are frozen. The -10 drop target stays above this cutoff,
		// so dropped slots keep animating.
		if (myTransform.localPosition.y > -40) {
			if (!selected && menuBrain.selectedCustomLegend == null) {
				// Eases 14 * deltaTime of the remaining gap each frame. At 60 fps that is about
				// 0.23, so a slot 10 units away moves roughly 2.3 units.
				myTransform.localPosition = Vector3.Lerp(myTransform.localPosition, defaultPosition, 14 * Time.deltaTime);
				iconGroup.localPosition = new Vector3(iconGroup.localPosition.x, Mathf.Lerp(iconGroup.localPosition.y, 1, 10 * Time.deltaTime), iconGroup.localPosition.z);
			} else if (!selected && menuBrain.selectedCustomLegend !=  null) {
				myTransform.localPosition = new Vector3(myTransform.localPosition.x, Mathf.Lerp(myTransform.localPosition.y, -10, 14 * Time.deltaTime), myTransform.localPosition.z);
			} else if (selected) {
				// Uses world position because selectedPosition may sit under a different parent
				// than this slot.
				myTransform.position = Vector3.Lerp(myTransform.position, selectedPosition.position, 14 * Time.deltaTime);
				iconGroup.localPosition = new Vector3(iconGroup.localPosition.x, Mathf.Lerp(iconGroup.localPosition.y, 0, 10 * Time.deltaTime), iconGroup.localPosition.z);
			}
		}
	}
	
	public virtual void updateInfo() {
		// The legend's portrait enum, read from the database, indexes the menu's portrait
		// textures.
		myPortraitRenderer.material.mainTexture = menuBrain.portraitArt[(int)menuBrain.DB.legends[(int)myLegend].portrait];
		// Teams are numbered from 1, so team 1 shows teamSprites[0].
		iconRenderers[1].sprite = teamSprites[team-1];
		if (playerStatus == PlayerStatus.player) {
			iconRenderers[0].sprite = playerSprites[0];
		} else {
			// Any status other than player, including computer or empty, gets the second sprite.
			iconRenderers[0].sprite = playerSprites[1];
		}
		
		if (legendPowers == LegendPowerSetting.normal) {
			iconRenderers[2].sprite = powerSprites[0];
		} else {
			iconRenderers[2].sprite = powerSprites[1];
		}
		
		handicapText.text = handicap.ToString();
	}
}
