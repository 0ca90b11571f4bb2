/*
 * Drives the in-game HUD each frame by easing panels, buttons, stars, bars and fades toward
 * targets chosen by boolean show flags on MotherBrain. Most blocks read a transform or material
 * color, move one component with Mathf.Lerp or a linear step scaled by Time.deltaTime, snap it to
 * the target once it is within a small margin, and write it back. Other code only flips the flags;
 * this method owns the motion. The XP bar is the exception: it also changes the legend's level and
 * XP in DB and starts releaseToMenu when the bar finishes.
 */
using UnityEngine;

public partial class MotherBrain : MonoBehaviour {

	/// <summary>
	/// All steps scale by Time.deltaTime, so this is meant to run once per frame. Nothing animates
	/// while editorMode is set. Lerp with t = deltaTime*k takes a fixed share of the remaining
	/// distance each frame: at 60 fps with k = 15, t is 0.25, so the gap shrinks by a quarter per
	/// frame. Lerp never lands exactly on the target, which is why each block snaps the value
	/// within a small margin. Mathf.Lerp clamps t to 1, so a frame with deltaTime*k &gt;= 1 jumps
	/// straight to the target.
	/// </summary>
	public virtual void UIAnimation(){//TESTING UI ANIMATIONS
		if(!editorMode){
			// The next button rises to y = 0 only when every condition holds and the active
			// faction is not AI-controlled. players, like money and legends below, is indexed with
			// activeFaction-1, so factions are numbered from 1. In any other case the button sinks
			// to y = -1.7.
			if(showTopLeft && !cinematicMode && !cornerMenuOpen && availableUnitCount != 0 && players[activeFaction-1] != PlayerStatus.AI){
				Vector3 nextButtonPos = nextButtonRoot.localPosition;
				if(nextButtonPos.y != 0){
					nextButtonPos.y = Mathf.Lerp(nextButtonPos.y, 0, Time.deltaTime * 15);
					if(nextButtonPos.y > -0.01f){
						nextButtonPos.y = 0;
					}
					nextButtonRoot.localPosition = nextButtonPos;
				}
			}else if(nextButtonRoot.localPosition.y != -1.7f){
				Vector3 nextButtonPos2 = nextButtonRoot.localPosition;
				nextButtonPos2.y = Mathf.Lerp(nextButtonPos2.y, -1.7f, Time.deltaTime * 10);
				if(nextButtonPos2.y < -1.69f){
					nextButtonPos2.y = -1.7f;
				}
				nextButtonRoot.localPosition = nextButtonPos2;
			}
			
			// Shown stars all slide to x = 0.41. Hidden stars go to the staggered positions -7.6,
			// -6.3 and -5, so they sit apart off screen.
			if(showObjectives){//animate objective stars
				Vector3 starPos0 = objectiveStars[0].localPosition;
				if(starPos0.x < 0.41f){
					starPos0.x = Mathf.Lerp(starPos0.x, 0.41f, Time.deltaTime * 9);
					if(starPos0.x > 0.405f){
						starPos0.x = 0.41f;
					}
					objectiveStars[0].localPosition = starPos0;
				}
				Vector3 starPos1 = objectiveStars[1].localPosition;
				if(starPos1.x < 0.41f){
					starPos1.x = Mathf.Lerp(starPos1.x, 0.41f, Time.deltaTime * 9);
					if(starPos1.x > 0.405f){
						starPos1.x = 0.41f;
					}
					objectiveStars[1].localPosition = starPos1;
				}
				Vector3 starPos2 = objectiveStars[2].localPosition;
				if(starPos2.x < 0.41f){
					starPos2.x = Mathf.Lerp(starPos2.x, 0.41f, Time.deltaTime * 9);
					if(starPos2.x > 0.405f){
						starPos2.x = 0.41f;
					}
					objectiveStars[2].localPosition = starPos2;
				}
			}else if(!showObjectives){
				Vector3 starPos3 = objectiveStars[0].localPosition;
				if(starPos3.x > -7.6f){
					starPos3.x = Mathf.Lerp(starPos3.x, -7.6f, Time.deltaTime * 12);
					if(starPos3.x < -7.59f){
						starPos3.x = -7.6f;
					}
					objectiveStars[0].localPosition = starPos3;
				}
				Vector3 starPos4 = objectiveStars[1].localPosition;
				if(starPos4.x > -6.3f){
					starPos4.x = Mathf.Lerp(starPos4.x, -6.3f, Time.deltaTime * 12);
					if(starPos4.x < -6.29f){
						starPos4.x = -6.3f;
					}
					objectiveStars[1].localPosition = starPos4;
				}
				Vector3 starPos5 = objectiveStars[2].localPosition;
				if(starPos5.x > -5f){
					starPos5.x = Mathf.Lerp(starPos5.x, -5f, Time.deltaTime * 12);
					if(starPos5.x < -4.99f){
						starPos5.x = -5f;
					}
					objectiveStars[2].localPosition = starPos5;
				}
			}
			if(animateXPBar){//UI ELEMENT
				// The target fill can exceed 1 when more XP is held than the level needs. Example:
				// 150 of 100 gives 1.5. The bar then grows at one unit per second until it reaches
				// 1, which triggers the level-up branch.
				float xpPercent = currentXP/neededXP;
				Vector3 xpScale0 = xpBars[0].localScale;
				if(xpScale0.x < xpPercent){
					xpScale0.x = xpScale0.x + (Time.deltaTime * 1);
					xpBars[0].localScale = xpScale0;
					// Level-up needs both a full bar and enough XP. If the XP share is under 1,
					// the else-if below stops the bar at that share first.
					if(xpScale0.x >= 1 && currentXP >= neededXP){
						soundPool.Play(45);
						Vector3 levelUpPos = levelUpText.localPosition;
						levelUpPos.y = 0.74f;
						levelUpText.localPosition = levelUpPos;
						levelUpText.localScale = new Vector3(1.9f, 1.9f, 1.9f);
						Color levelUpGlowStart = levelUpGlow.material.color;
						levelUpGlowStart.a = 1.5f;
						levelUpGlow.material.color = levelUpGlowStart;
						levelUpGlow.enabled = true;
						// The main bar restarts from zero so that later frames fill it again
						// toward the recomputed share of the next level.
						xpScale0.x = 0;
						xpBars[0].localScale = xpScale0;
						// Each level-up adds one level to the legend and to the session total.
						DB.legends[(int)legends[0]].level += 1;
						DB.levelsGained += 1;
						// Below the level cap, the overflow carries into the next level. Example:
						// 150 XP with 100 needed leaves 50, and neededXP is read from levelUpTable
						// at index level-1, so reaching level 2 reads entry 1. xpBars[1] shows the
						// carried share at once, capped at 1, while xpBars[0] animates up to it on
						// the following frames.
						if(DB.legends[(int)legends[0]].level < DB.maxLevel){
							currentXP -= neededXP;
							neededXP = DB.levelUpTable[DB.legends[(int)legends[0]].level-1];
							// With exactly zero XP carried over there is nothing left to animate.
							// Both bars reset, the zero XP is saved and the menu release starts.
							if(currentXP > 0){
								Vector3 xpScale1 = xpBars[1].localScale;
								xpScale1.x = currentXP/neededXP;
								if(xpScale1.x > 1){
									xpScale1.x = 1;
								}
								xpBars[1].localScale = xpScale1;
							}else{
								xpScale0.x = 0;
								xpBars[0].localScale = xpScale0;
								Vector3 xpScale1Reset = xpBars[1].localScale;
								xpScale1Reset.x = 0;
								xpBars[1].localScale = xpScale1Reset;
								animateXPBar = false;
								DB.legends[(int)legends[0]].xp = (int)currentXP;
								StartCoroutine(releaseToMenu(1f));
							}
						}else{
							// At the level cap, leftover XP is discarded and the bar is left full.
							currentXP = 0;
							DB.legends[(int)legends[0]].xp = 0;
							xpScale0.x = 1;
							xpBars[0].localScale = xpScale0;
							animateXPBar = false;
							StartCoroutine(releaseToMenu(1f));
						}
					}else if(xpScale0.x >= xpPercent){
						xpScale0.x = xpPercent;
						xpBars[0].localScale = xpScale0;
						animateXPBar = false;
						DB.legends[(int)legends[0]].xp = (int)currentXP;
						StartCoroutine(releaseToMenu(1f));
					}
				}
			}
			
			//UI ELEMENT
			if(xpGainTextTran.localScale.x > 0.13f){
				Vector3 xpGainScale = xpGainTextTran.localScale;
				xpGainScale.x = Mathf.Lerp(xpGainScale.x, 0.13f, Time.deltaTime * 10);
				xpGainScale.y = xpGainScale.x;
				xpGainScale.z = xpGainScale.x;
				xpGainTextTran.localScale = xpGainScale;
			}
			//UI ELEMENT
			if(levelUpGlow.enabled){
				Color levelUpGlowColor = levelUpGlow.material.color;
				levelUpGlowColor.a -= Time.deltaTime * 5;//fade it out
				levelUpGlow.material.color = levelUpGlowColor;
				if(levelUpGlowColor.a <= 0){
					levelUpGlowColor.a = 1.5f;
					levelUpGlow.material.color = levelUpGlowColor;
					levelUpGlow.enabled = false;//turn it off
				}
			}
			//UI ELEMENT
			if(levelUpText.localScale.x > 1.3f){
				Vector3 levelUpScale = levelUpText.localScale;
				levelUpScale.x = Mathf.Lerp(levelUpScale.x, 1.3f, Time.deltaTime * 10);
				levelUpScale.y = levelUpScale.x;
				levelUpScale.z = levelUpScale.x;
				levelUpText.localScale = levelUpScale;
			}
			
			if(showXPBar){//UI ELEMENT
				Vector3 xpBarPos = xpBarRoot.localPosition;
				if(xpBarPos.y < 0.6f){
					xpBarPos.y = Mathf.Lerp(xpBarPos.y, 0.6f, Time.deltaTime * 10);
					if(xpBarPos.y >= 0.595f){
						xpBarPos.y = 0.6f;
					}
					xpBarRoot.localPosition = xpBarPos;
				}
			}else if(!showXPBar){
				Vector3 xpBarPos = xpBarRoot.localPosition;
				if(xpBarPos.y > -0.6f){
					xpBarPos.y = Mathf.Lerp(xpBarPos.y, -0.6f, Time.deltaTime * 10);
					if(xpBarPos.y <= -0.595f){
						xpBarPos.y = -0.6f;
					}
					xpBarRoot.localPosition = xpBarPos;
				}
			}
			
			//UI ELEMENT
			if(showXPBar){
				// The portrait renderer is enabled before it fades in. On fade-out it stays
				// enabled at alpha 0.
				Color xpPortraitColor = xpPortrait.material.color;
				if(xpPortraitColor.a < 1){
					if(!xpPortrait.enabled){
						xpPortrait.enabled = true;
					}
					xpPortraitColor.a += Time.deltaTime * 4;
					if(xpPortraitColor.a > 1){
						xpPortraitColor.a = 1.0f;
					}
					xpPortrait.material.color = xpPortraitColor;
				}
			}else if(!showXPBar){
				Color xpPortraitColor = xpPortrait.material.color;
				if(xpPortraitColor.a > 0){
					xpPortraitColor.a -= Time.deltaTime * 4;
					if(xpPortraitColor.a < 0){
						xpPortraitColor.a = 0;
					}
					xpPortrait.material.color = xpPortraitColor;
				}
			}
			
			//UI GEAR
			if(showTopLeft){
				Vector3 topLeftPos = topLeftUIAnimator.localPosition;
				if(topLeftPos.y > 0){
					topLeftPos.y = Mathf.Lerp(topLeftPos.y, 0, Time.deltaTime * 10);
					if(topLeftPos.y <= 0.015f){
						topLeftPos.y = 0;
					}
					topLeftUIAnimator.localPosition = topLeftPos;
				}
			}else if(!showTopLeft){
				Vector3 topLeftPos = topLeftUIAnimator.localPosition;
				if(topLeftPos.y < 2.25f){
					topLeftPos.y = Mathf.Lerp(topLeftPos.y, 2.25f, Time.deltaTime * 10);
					if(topLeftPos.y >= 2.245f){
						topLeftPos.y = 2.25f;
					}
					topLeftUIAnimator.localPosition = topLeftPos;
				}
			}
			
			//UI GEAR
			Vector3 cornerButtonPos = cornerMenuButtonAnchor.localPosition;
			if(showCancelButton){
				cornerButtonPos.y = 2.25f;
			}else{
				cornerButtonPos.y = topLeftUIAnimator.localPosition.y;
			}
			cornerMenuButtonAnchor.localPosition = cornerButtonPos;

			//UI GEAR
			if(showCancelButton){
				// The cancel anchor moves between y = 0 when shown and y = 1 when hidden.
				Vector3 shopCancelPos = shopCancelAnchor.localPosition;
				if(shopCancelPos.y > 0){
					shopCancelPos.y = Mathf.Lerp(shopCancelPos.y, 0, Time.deltaTime * 10);
					if(shopCancelPos.y <= 0.01f){
						shopCancelPos.y = 0;
					}
					shopCancelAnchor.localPosition = shopCancelPos;
				}
			}else if(!showCancelButton){
				Vector3 shopCancelPos = shopCancelAnchor.localPosition;
				if(shopCancelPos.y < 1){
					shopCancelPos.y = Mathf.Lerp(shopCancelPos.y, 1, Time.deltaTime * 10);
					if(shopCancelPos.y >= 0.99f){
						shopCancelPos.y = 1;
					}
					shopCancelAnchor.localPosition = shopCancelPos;
				}
			}
			
			//UI GEAR
			if(cornerMenuOpen){
				Vector3 cornerButtonSlide = cornerMenuButtonAnchor.localPosition;
				if(cornerButtonSlide.x < 1.5f){
					cornerButtonSlide.x = Mathf.Lerp(cornerButtonSlide.x, 1.5f, Time.deltaTime * 10);
					if(cornerButtonSlide.x >= 1.49f){
						cornerButtonSlide.x = 1.5f;
					}
					cornerMenuButtonAnchor.localPosition = cornerButtonSlide;
				}
			}else if(!cornerMenuOpen){
				Vector3 cornerButtonSlide = cornerMenuButtonAnchor.localPosition;
				if(cornerButtonSlide.x > 0){
					cornerButtonSlide.x = Mathf.Lerp(cornerButtonSlide.x, 0, Time.deltaTime * 10);
					if(cornerButtonSlide.x <= 0.01f){
						cornerButtonSlide.x = 0;
					}
					cornerMenuButtonAnchor.localPosition = cornerButtonSlide;
				}
			}
			
			//UI GEAR
			if(cornerMenuOpen){
				Vector3 cornerMenuPos = cornerMenuAnchor.localPosition;
				if(cornerMenuPos.x > 0){
					cornerMenuPos.x = Mathf.Lerp(cornerMenuPos.x, 0, Time.deltaTime * 10);
					if(cornerMenuPos.x <= 0.01f){
						cornerMenuPos.x = 0;
					}
					cornerMenuAnchor.localPosition = cornerMenuPos;
				}
			}else if(!cornerMenuOpen){
				Vector3 cornerMenuPos = cornerMenuAnchor.localPosition;
				if(cornerMenuPos.x < 4){
					cornerMenuPos.x = Mathf.Lerp(cornerMenuPos.x, 4, Time.deltaTime * 10);
					if(cornerMenuPos.x >= 3.99f){
						cornerMenuPos.x = 4;
					}
					cornerMenuAnchor.localPosition = cornerMenuPos;
				}
			}
		
			// Showing eases at rate 15 and hiding at rate 10, so both this panel and the
			// description window appear faster than they leave.
			if(showBottomRight){
				Vector3 bottomRightPos = bottomRightUIAnimator.localPosition;
				if(bottomRightPos.y < 0){
					bottomRightPos.y = Mathf.Lerp(bottomRightPos.y, 0, Time.deltaTime * 15);
					if(bottomRightPos.y >= -0.015f){
						bottomRightPos.y = 0;
					}
					bottomRightUIAnimator.localPosition = bottomRightPos;
				}
			}else if(!showBottomRight){
				Vector3 bottomRightPos = bottomRightUIAnimator.localPosition;
				if(bottomRightPos.y > -1.7f){
					bottomRightPos.y = Mathf.Lerp(bottomRightPos.y, -1.7f, Time.deltaTime * 10);
					if(bottomRightPos.y <= -1.695f){
						bottomRightPos.y = -1.7f;
					}
					bottomRightUIAnimator.localPosition = bottomRightPos;
				}
			}
		
			if(showDescriptionWindow){
				Vector3 descriptionPos = descriptionWindowAnchor.localPosition;
				if(descriptionPos.y < 0){
					descriptionPos.y = Mathf.Lerp(descriptionPos.y, 0, Time.deltaTime * 15);
					if(descriptionPos.y >= -0.015f){
						descriptionPos.y = 0;
					}
					descriptionWindowAnchor.localPosition = descriptionPos;
				}
			}else if(!showDescriptionWindow){
				Vector3 descriptionPos = descriptionWindowAnchor.localPosition;
				if(descriptionPos.y > -2.2f){
					descriptionPos.y = Mathf.Lerp(descriptionPos.y, -2.2f, Time.deltaTime * 10);
					if(descriptionPos.y <= -2.19f){
						descriptionPos.y = -2.2f;
					}
					descriptionWindowAnchor.localPosition = descriptionPos;
				}
			}
			
			//UI ELEMENT
			if(showUnitPurchaseWindow){
				// On opening, z is reset to 0, undoing the 5.2 offset applied when the window last
				// closed, before the scale grows to 0.8.
				Vector3 purchaseScale = unitPurchaseAnchor.localScale;
				if(purchaseScale.x < 0.8f){
					Vector3 purchasePos = unitPurchaseAnchor.localPosition;
					if(purchasePos.z != 0){
						purchasePos.z = 0;
						unitPurchaseAnchor.localPosition = purchasePos;
					}
					purchaseScale.x = Mathf.Lerp(purchaseScale.x, 0.8f, Time.deltaTime * 20);
					if(purchaseScale.x >= 0.795f){
						purchaseScale.x = 0.8f;
					}
					purchaseScale.y = purchaseScale.x;
					purchaseScale.z = purchaseScale.x;
					unitPurchaseAnchor.localScale = purchaseScale;
				}
			}else if(!showUnitPurchaseWindow){
				Vector3 purchaseScale = unitPurchaseAnchor.localScale;
				if(purchaseScale.x > 0){
					purchaseScale.x = Mathf.Lerp(purchaseScale.x, 0, Time.deltaTime * 15);
					unitPurchaseAnchor.localScale = purchaseScale;
					// This runs on only one frame per close. Once scale is set to 0, the > 0 test
					// above fails on later frames, so releaseAllUnitPreviews is not repeated. The
					// anchor is also pushed to z = 5.2 while closed.
					if(purchaseScale.x <= 0.01f){
						releaseAllUnitPreviews();//release unit token resources
						purchaseScale.x = 0;
						unitPurchaseAnchor.localScale = purchaseScale;
						Vector3 purchasePos = unitPurchaseAnchor.localPosition;
						purchasePos.z = 5.2f;
						unitPurchaseAnchor.localPosition = purchasePos;
					}
					purchaseScale.y = purchaseScale.x;
					purchaseScale.z = purchaseScale.x;
					unitPurchaseAnchor.localScale = purchaseScale;
				}
			}
			//UI GEAR
			if((showUnitPurchaseWindow && unitPurchaseBG.material.color.a < 0.7f) || (cornerMenuOpen && unitPurchaseBG.material.color.a < 0.7f)){
				if(!unitPurchaseBG.enabled){
					unitPurchaseBG.enabled = true;
				}
				Color purchaseBGColor = unitPurchaseBG.material.color;
				purchaseBGColor.a += Time.deltaTime * 4;
				if(purchaseBGColor.a > 0.7f){
					purchaseBGColor.a = 0.7f;
				}
				unitPurchaseBG.material.color = purchaseBGColor;
			}else if(!cornerMenuOpen && !showUnitPurchaseWindow){
				Color purchaseBGColor = unitPurchaseBG.material.color;
				if(purchaseBGColor.a > 0){
					purchaseBGColor.a -= Time.deltaTime * 4;
					unitPurchaseBG.material.color = purchaseBGColor;
					if(purchaseBGColor.a <= 0){
						purchaseBGColor.a = 0;
						unitPurchaseBG.material.color = purchaseBGColor;
						unitPurchaseBG.enabled = false;
					}
				}
			}
			//UI ELEMENT
			if(showUnitPrice){
				// The price panel moves along z, between -1.39 when shown and 0 when hidden.
				Vector3 unitPricePos = unitPriceAnchor.localPosition;
				if(unitPricePos.z > -1.39f){
					unitPricePos.z = Mathf.Lerp(unitPricePos.z, -1.39f, Time.deltaTime * 15);
					if(unitPricePos.z <= -1.385f){
						unitPricePos.z = -1.39f;
					}
					unitPriceAnchor.localPosition = unitPricePos;
				}
			}else if(!showUnitPrice){
				Vector3 unitPricePos = unitPriceAnchor.localPosition;
				if(unitPricePos.z < 0){
					unitPricePos.z = Mathf.Lerp(unitPricePos.z, 0, Time.deltaTime * 10);
					if(unitPricePos.z >= -0.01f){
						unitPricePos.z = 0;
					}
					unitPriceAnchor.localPosition = unitPricePos;
				}
			}
			float speed = 0;
			//UI ELEMENT
			if(cashDisplayCurrent < money[activeFaction-1]){
				speed = 400 + ((money[activeFaction-1]-(cashDisplayCurrent)) * 0.6f);
				cashDisplayCurrent = (int)((cashDisplayCurrent) + (Time.deltaTime * speed));
				if(cashDisplayCurrent > money[activeFaction-1]){
					cashDisplayCurrent = money[activeFaction-1];
				}
			}
			//UI ELEMENT
			if(cashDisplayCurrent > money[activeFaction-1]){
				speed = 400 + ((cashDisplayCurrent-(money[activeFaction-1])) * 0.6f);
				cashDisplayCurrent = (int)((cashDisplayCurrent) - (Time.deltaTime * speed));
				if(cashDisplayCurrent < money[activeFaction-1]){
					cashDisplayCurrent = money[activeFaction-1];
				}
			}
			// Both cash labels always show the same string.
			cashText[0].text = "$" + cashDisplayCurrent;
			cashText[1].text = cashText[0].text;
			//UI ELEMENT
			animatePortraits();
		//-----------------------	
		//ui that updates every frame
		//-----------------------
			//UI ELEMENT
			if(turnWarmup){
				 // During turn warmup, the x scale of portraitSpriteOpacity is used as an animated
				 // alpha value for the portrait sprite. The sprite is hidden at zero, or whenever
				 // the active faction's legend slot is empty.
				 if(legends[activeFaction-1] != LegendEnum.empty){
				 	if(portraitSpriteOpacity.localScale.x > 0){
				 		portraitSpriteRenderer.enabled = true;
				 		Color portraitColor = portraitSpriteRenderer.material.color;
				 		portraitColor.a = portraitSpriteOpacity.localScale.x;
				 		portraitSpriteRenderer.material.color = portraitColor;
				 	}else if(portraitSpriteRenderer.enabled == true){
				 		portraitSpriteRenderer.enabled = false;
				 	}
				 }else{
				 	portraitSpriteRenderer.enabled = false;
				 }
			}
		//-----------------------	
		//UI FX ELEMENT
		//-----------------------
			for(int count = 0; count < starGlows.Length; count++){
				if(starGlows[count].enabled){
					Color starGlowColor = starGlows[count].material.color;
					starGlowColor.a -= Time.deltaTime * 4;//fade it out
					starGlows[count].material.color = starGlowColor;
					if(starGlows[count].material.color.a <= 0){
						starGlows[count].enabled = false;//turn it off
					}
				}
			}
		}
	}
}
