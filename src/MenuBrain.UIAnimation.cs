public partial class MenuBrain : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Advances each menu animation by one step. Every step is scaled by Time.deltaTime, so the
    /// rates below are units per second of frame time. Flags and fields set elsewhere choose each
    /// element's target, and this method only moves elements toward those targets, snapping values
    /// or disabling renderers where a threshold is crossed. Most motion uses Mathf.Lerp with a
    /// factor of rate * deltaTime, which Unity clamps to 0..1. At 60 frames per second a rate of 14
    /// closes about 23% of the remaining gap per call, so a value approaches its target but only
    /// lands on it when a snap step follows.
    /// </summary>
    public virtual void UIAnimation()
    {
        // invalidGameWarning acts as a countdown in seconds. While it is positive, the warning
        // text is held at depth -2.09 and the timer drops by the frame time, so setting it to 3
        // keeps the text there for about three seconds of calls.
        if (!(this.invalidGameWarning <= 0))
        {
            this.invalidGameWarning -= UnityEngine.Time.deltaTime;
            // localPosition returns a copy of the Vector3 struct, so the copy is changed and then
            // assigned back; changing the returned value alone would not move the transform.
            UnityEngine.Vector3 warningPosition = this.invalidGameText.localPosition;
            warningPosition.z = -2.09f;
            this.invalidGameText.localPosition = warningPosition;
        }
        else if (!(this.invalidGameWarning > 0))
        {
            // Once the countdown has run out, the text is parked at depth -50. The inequality
            // check avoids rewriting the same position on every later call.
            if (this.invalidGameText.localPosition.z != -50)
            {
                UnityEngine.Vector3 warningPosition = this.invalidGameText.localPosition;
                warningPosition.z = -50;
                this.invalidGameText.localPosition = warningPosition;
            }
        }

        // Unity's bool conversion treats a missing or destroyed object as false, so the detail
        // buttons rise toward y 0.1 only while a live custom legend is selected. Lerp never
        // reaches 0.1 exactly, so this branch keeps taking ever smaller steps while the selection
        // lasts.
        if ((bool)this.selectedCustomLegend && !(this.detailButtonGroup.localPosition.y >= 0.1f))
        {
            UnityEngine.Vector3 groupPosition = this.detailButtonGroup.localPosition;
            // Example: from y -10 at 60 frames per second, t is 14/60 ≈ 0.233. The first step
            // moves the group to about -7.64, and each later call shrinks the remaining gap to 0.1
            // by the same fraction.
            groupPosition.y = UnityEngine.Mathf.Lerp(groupPosition.y, 0.1f, 14f * UnityEngine.Time.deltaTime);
            this.detailButtonGroup.localPosition = groupPosition;
        }
        else if (this.selectedCustomLegend == null)
        {
            // With no legend selected, the group slides back toward y -10 at the same rate of 14.
            if (!(this.detailButtonGroup.localPosition.y <= -10))
            {
                UnityEngine.Vector3 groupPosition = this.detailButtonGroup.localPosition;
                groupPosition.y = UnityEngine.Mathf.Lerp(groupPosition.y, -10f, 14f * UnityEngine.Time.deltaTime);
                this.detailButtonGroup.localPosition = groupPosition;
            }
        }

        // The toast opens in two parts: its root jumps to depth 0 at once, then the animator child
        // grows from its current scale toward 1.
        if (this.showToastWindow)
        {
            if (this.toastScaleRoot.localPosition.z != 0)
            {
                UnityEngine.Vector3 rootPosition = this.toastScaleRoot.localPosition;
                rootPosition.z = 0;
                this.toastScaleRoot.localPosition = rootPosition;
            }
            // The grow step runs only while x is below 1. No snap follows it, so it keeps taking
            // shrinking steps toward 1 for as long as the toast is shown.
            if (!(this.toastAnimator.localScale.x >= 1))
            {
                // Only x is lerped, and y and z are then copied from it so the toast scales
                // uniformly. Each copy reads localScale back first, because every change to the
                // struct must be assigned to the transform before the next axis uses it.
                UnityEngine.Vector3 toastScale = this.toastAnimator.localScale;
                toastScale.x = UnityEngine.Mathf.Lerp(toastScale.x, 1f, UnityEngine.Time.deltaTime * 14f);
                this.toastAnimator.localScale = toastScale;
                toastScale = this.toastAnimator.localScale;
                toastScale.y = toastScale.x;
                this.toastAnimator.localScale = toastScale;
                toastScale = this.toastAnimator.localScale;
                toastScale.z = toastScale.x;
                this.toastAnimator.localScale = toastScale;
            }
        }
        else if (!this.showToastWindow)
        {
            // Hiding is instant rather than animated: the root returns to depth -50 and the
            // animator scale is zeroed. The next show therefore grows from 0 again.
            if (this.toastScaleRoot.localPosition.z != -50)
            {
                UnityEngine.Vector3 rootPosition = this.toastScaleRoot.localPosition;
                rootPosition.z = -50;
                this.toastScaleRoot.localPosition = rootPosition;
            }
            if (!(this.toastAnimator.localScale.x <= 0))
            {
                this.toastAnimator.localScale = new UnityEngine.Vector3(0, 0, 0);
            }
        }

        // Each spinner turns -360 degrees about z per second of frame time, one full turn per
        // second. spinny is used without a null check, so it must be assigned, while spinny2 and
        // spinny3 may be left empty.
        this.spinny.Rotate(new UnityEngine.Vector3(0, 0, -360 * UnityEngine.Time.deltaTime));
        if (this.spinny2 != null)
        {
            this.spinny2.Rotate(new UnityEngine.Vector3(0, 0, -360 * UnityEngine.Time.deltaTime));
        }
        if (this.spinny3 != null)
        {
            this.spinny3.Rotate(new UnityEngine.Vector3(0, 0, -360 * UnityEngine.Time.deltaTime));
        }

        // Once enabled, the purchase success overlay fades out by itself. Alpha drops by 4 per
        // second, so from full opacity it is gone after 0.25 seconds. At that point alpha is
        // pinned to 0 and the renderer is disabled, which stops this block from running.
        if (this.purchaseSuccess.enabled)
        {
            UnityEngine.Color successColor = this.purchaseSuccess.material.color;
            successColor.a = successColor.a - UnityEngine.Time.deltaTime * 4f;
            this.purchaseSuccess.material.color = successColor;
            if (!(this.purchaseSuccess.material.color.a > 0))
            {
                successColor = this.purchaseSuccess.material.color;
                successColor.a = 0;
                this.purchaseSuccess.material.color = successColor;
                this.purchaseSuccess.enabled = false;
            }
        }

        // IAPbuttonState selects one of three layouts for the boost button: 2 eases it to (0, 0.7)
        // at full size, 1 eases it to (4.52, 2.91) at 0.8 size, and 0 snaps it to y -50 with no
        // easing. Any other value leaves the button where it is.
        if (this.IAPbuttonState == 2)
        {
            // Position and scale ease together at rate 14. At 60 frames per second, each call
            // closes about 23% of both the gap to (0, 0.7) and the gap from 0.8 to 1 scale.
            this.boostButton.localPosition = UnityEngine.Vector3.Lerp(this.boostButton.localPosition, new UnityEngine.Vector3(0, 0.7f, 0), UnityEngine.Time.deltaTime * 14f);
            this.boostButton.localScale = UnityEngine.Vector3.Lerp(this.boostButton.localScale, new UnityEngine.Vector3(1, 1, 1), UnityEngine.Time.deltaTime * 14f);
        }
        else if (this.IAPbuttonState == 1)
        {
            this.boostButton.localPosition = UnityEngine.Vector3.Lerp(this.boostButton.localPosition, new UnityEngine.Vector3(4.52f, 2.91f, 0), UnityEngine.Time.deltaTime * 14f);
            this.boostButton.localScale = UnityEngine.Vector3.Lerp(this.boostButton.localScale, new UnityEngine.Vector3(0.8f, 0.8f, 0.8f), UnityEngine.Time.deltaTime * 14f);
        }
        else if (this.IAPbuttonState == 0)
        {
            // State 0 keeps x at 4.52 and scale at 0.8, the same values state 1 eases toward.
            // Moving from state 0 to state 1 therefore changes only y.
            this.boostButton.localPosition = new UnityEngine.Vector3(4.52f, -50, 0);
            this.boostButton.localScale = new UnityEngine.Vector3(0.8f, 0.8f, 0.8f);
        }

        // Cinematic mode grows the chapter text toward 1.4 scale at rate 10, with x lerped and
        // copied to y and z. This method has no branch that shrinks it back when the flag clears.
        if (this.cinematicMode)
        {
            UnityEngine.Vector3 chapterScale = this.chapterTextRoot.localScale;
            chapterScale.x = UnityEngine.Mathf.Lerp(chapterScale.x, 1.4f, UnityEngine.Time.deltaTime * 10f);
            this.chapterTextRoot.localScale = chapterScale;
            chapterScale = this.chapterTextRoot.localScale;
            chapterScale.y = chapterScale.x;
            this.chapterTextRoot.localScale = chapterScale;
            chapterScale = this.chapterTextRoot.localScale;
            chapterScale.z = chapterScale.x;
            this.chapterTextRoot.localScale = chapterScale;
        }

        // The map target is clamped to a range before the map root eases toward it. The right
        // limit is 0, and the left limit is the last node's offset: 2 units per level in legend
        // mode and 3 per node otherwise.
        if (this.showMissionSelect)
        {
            if (!(this.mapTargetPosition.x <= 0))
            {
                this.mapTargetPosition.x = 0;
            }
            if (this.legendMode)
            {
                // Example: with DB.maxLevel 6 the left limit is (6 - 1) * -2 = -10, so a target of
                // -12 is pulled back to -10 and a target of -4 is kept.
                if (!(this.mapTargetPosition.x >= (this.DB.maxLevel - 1) * -2))
                {
                    this.mapTargetPosition.x = (this.DB.maxLevel - 1) * -2;
                }
            }
            else if (!(this.mapTargetPosition.x >= (this.totalMapNodes - 1) * -3))
            {
                // With totalMapNodes 5 the limit is (5 - 1) * -3 = -12. The right clamp runs
                // first, so if the count is below 1 the left limit becomes positive and wins,
                // leaving the target at that positive value.
                this.mapTargetPosition.x = (this.totalMapNodes - 1) * -3;
            }
            UnityEngine.Vector3 mapPosition = this.missionMapRoot.localPosition;
            // Only x is eased, at rate 15. The map root's y and z are left unchanged, and
            // mapTargetPosition stays where the clamps left it.
            mapPosition.x = UnityEngine.Mathf.Lerp(mapPosition.x, this.mapTargetPosition.x, 15 * UnityEngine.Time.deltaTime);
            this.missionMapRoot.localPosition = mapPosition;
        }

        // fadeMiddleLegend fades the renderer at index 2, the slot both swipe blocks move out of
        // the centre. It fades at 4 times swipeSpeed per second and the renderer is disabled at
        // zero. The alpha check then skips the block even while the flag stays set.
        if (this.fadeMiddleLegend)
        {
            if (!(this.legendSelectPortraitRenderers[2].material.color.a <= 0))
            {
                UnityEngine.Color middleColor = this.legendSelectPortraitRenderers[2].material.color;
                middleColor.a = middleColor.a - UnityEngine.Time.deltaTime * 4f * this.swipeSpeed;
                this.legendSelectPortraitRenderers[2].material.color = middleColor;
                if (!(this.legendSelectPortraitRenderers[2].material.color.a > 0))
                {
                    middleColor = this.legendSelectPortraitRenderers[2].material.color;
                    middleColor.a = 0;
                    this.legendSelectPortraitRenderers[2].material.color = middleColor;
                    this.legendSelectPortraitRenderers[2].enabled = false;
                }
            }
        }

        // On selection, the neighbours at indices 1 and 3 fade out at 6 times swipeSpeed per
        // second and are disabled at zero, while index 2 is darkened toward half brightness.
        if (this.legendSelected)
        {
            UnityEngine.Color color;
            if (!(this.legendSelectPortraitRenderers[1].material.color.a <= 0))
            {
                color = this.legendSelectPortraitRenderers[1].material.color;
                color.a = color.a - UnityEngine.Time.deltaTime * 6f * this.swipeSpeed;
                this.legendSelectPortraitRenderers[1].material.color = color;
                if (!(this.legendSelectPortraitRenderers[1].material.color.a > 0))
                {
                    color = this.legendSelectPortraitRenderers[1].material.color;
                    color.a = 0;
                    this.legendSelectPortraitRenderers[1].material.color = color;
                    this.legendSelectPortraitRenderers[1].enabled = false;
                }
            }
            if (!(this.legendSelectPortraitRenderers[3].material.color.a <= 0))
            {
                color = this.legendSelectPortraitRenderers[3].material.color;
                color.a = color.a - UnityEngine.Time.deltaTime * 6f * this.swipeSpeed;
                this.legendSelectPortraitRenderers[3].material.color = color;
                if (!(this.legendSelectPortraitRenderers[3].material.color.a > 0))
                {
                    color = this.legendSelectPortraitRenderers[3].material.color;
                    color.a = 0;
                    this.legendSelectPortraitRenderers[3].material.color = color;
                    this.legendSelectPortraitRenderers[3].enabled = false;
                }
            }
            // The darkening of index 2 uses a fixed rate of 3 per second, not swipeSpeed. From r 1
            // it reaches the 0.5 floor in about 0.17 seconds, where r is pinned. On every step r
            // is copied into g and b, so the portrait stays a neutral grey.
            if (!(this.legendSelectPortraitRenderers[2].material.color.r <= 0.5f))
            {
                color = this.legendSelectPortraitRenderers[2].material.color;
                color.r = color.r - UnityEngine.Time.deltaTime * 3f;
                this.legendSelectPortraitRenderers[2].material.color = color;
                if (!(this.legendSelectPortraitRenderers[2].material.color.r >= 0.5f))
                {
                    color = this.legendSelectPortraitRenderers[2].material.color;
                    color.r = 0.5f;
                    this.legendSelectPortraitRenderers[2].material.color = color;
                }
                color = this.legendSelectPortraitRenderers[2].material.color;
                color.g = color.r;
                this.legendSelectPortraitRenderers[2].material.color = color;
                color = this.legendSelectPortraitRenderers[2].material.color;
                color.b = color.r;
                this.legendSelectPortraitRenderers[2].material.color = color;
            }
        }

        // A left swipe shifts the five portrait slots one place. Index 4 comes in to x 2.75, 3
        // moves to the centre at x 0, 2 moves to x -2.75, and 1 shrinks out to x -3.5 and fades.
        // swipingLeft wins if both swipe flags are set, because swipingRight is checked only in
        // the else branch.
        if (this.swipingLeft)
        {
            UnityEngine.Vector3 scale;
            UnityEngine.Vector3 position;
            UnityEngine.Color color;

            // Each slot follows the same pattern: a uniform scale (x lerped, then copied to y and
            // z), followed by x and z position, all at 8 times swipeSpeed. Side slots end at scale
            // 0.7 and z 0.39. The centre slot ends at 0.82 and z 0.16, and the outgoing slot at
            // 0.4 and z 0.5.
            scale = this.legendSelectPortraits[4].localScale;
            scale.x = UnityEngine.Mathf.Lerp(scale.x, 0.7f, UnityEngine.Time.deltaTime * 8f * this.swipeSpeed);
            this.legendSelectPortraits[4].localScale = scale;
            scale = this.legendSelectPortraits[4].localScale;
            scale.y = scale.x;
            this.legendSelectPortraits[4].localScale = scale;
            scale = this.legendSelectPortraits[4].localScale;
            scale.z = scale.x;
            this.legendSelectPortraits[4].localScale = scale;
            position = this.legendSelectPortraits[4].localPosition;
            position.x = UnityEngine.Mathf.Lerp(position.x, 2.75f, UnityEngine.Time.deltaTime * 8f * this.swipeSpeed);
            this.legendSelectPortraits[4].localPosition = position;
            position = this.legendSelectPortraits[4].localPosition;
            position.z = UnityEngine.Mathf.Lerp(position.z, 0.39f, UnityEngine.Time.deltaTime * 8f * this.swipeSpeed);
            this.legendSelectPortraits[4].localPosition = position;

            // Index 1 is the slot leaving on the left. It gets the smallest scale and the largest
            // z of the group as it moves to x -3.5.
            scale = this.legendSelectPortraits[1].localScale;
            scale.x = UnityEngine.Mathf.Lerp(scale.x, 0.4f, UnityEngine.Time.deltaTime * 8f * this.swipeSpeed);
            this.legendSelectPortraits[1].localScale = scale;
            scale = this.legendSelectPortraits[1].localScale;
            scale.y = scale.x;
            this.legendSelectPortraits[1].localScale = scale;
            scale = this.legendSelectPortraits[1].localScale;
            scale.z = scale.x;
            this.legendSelectPortraits[1].localScale = scale;
            position = this.legendSelectPortraits[1].localPosition;
            position.x = UnityEngine.Mathf.Lerp(position.x, -3.5f, UnityEngine.Time.deltaTime * 8f * this.swipeSpeed);
            this.legendSelectPortraits[1].localPosition = position;
            position = this.legendSelectPortraits[1].localPosition;
            position.z = UnityEngine.Mathf.Lerp(position.z, 0.5f, UnityEngine.Time.deltaTime * 8f * this.swipeSpeed);
            this.legendSelectPortraits[1].localPosition = position;

            scale = this.legendSelectPortraits[2].localScale;
            scale.x = UnityEngine.Mathf.Lerp(scale.x, 0.7f, UnityEngine.Time.deltaTime * 8f * this.swipeSpeed);
            this.legendSelectPortraits[2].localScale = scale;
            scale = this.legendSelectPortraits[2].localScale;
            scale.y = scale.x;
            this.legendSelectPortraits[2].localScale = scale;
            scale = this.legendSelectPortraits[2].localScale;
            scale.z = scale.x;
            this.legendSelectPortraits[2].localScale = scale;
            position = this.legendSelectPortraits[2].localPosition;
            position.x = UnityEngine.Mathf.Lerp(position.x, -2.75f, UnityEngine.Time.deltaTime * 8f * this.swipeSpeed);
            this.legendSelectPortraits[2].localPosition = position;
            position = this.legendSelectPortraits[2].localPosition;
            position.z = UnityEngine.Mathf.Lerp(position.z, 0.39f, UnityEngine.Time.deltaTime * 8f * this.swipeSpeed);
            this.legendSelectPortraits[2].localPosition = position;

            // Tints run at 6 times swipeSpeed and use r as a grey level copied to g and b. Index
            // 2, leaving the centre, dims toward 0.25.
            color = this.legendSelectPortraitRenderers[2].material.color;
            color.r = UnityEngine.Mathf.Lerp(color.r, 0.25f, UnityEngine.Time.deltaTime * 6f * this.swipeSpeed);
            this.legendSelectPortraitRenderers[2].material.color = color;
            color = this.legendSelectPortraitRenderers[2].material.color;
            color.g = color.r;
            this.legendSelectPortraitRenderers[2].material.color = color;
            color = this.legendSelectPortraitRenderers[2].material.color;
            color.b = color.r;
            this.legendSelectPortraitRenderers[2].material.color = color;

            // Index 3 becomes the centre slot: the largest scale, x 0 and the smallest z of the
            // group.
            scale = this.legendSelectPortraits[3].localScale;
            scale.x = UnityEngine.Mathf.Lerp(scale.x, 0.82f, UnityEngine.Time.deltaTime * 8f * this.swipeSpeed);
            this.legendSelectPortraits[3].localScale = scale;
            scale = this.legendSelectPortraits[3].localScale;
            scale.y = scale.x;
            this.legendSelectPortraits[3].localScale = scale;
            scale = this.legendSelectPortraits[3].localScale;
            scale.z = scale.x;
            this.legendSelectPortraits[3].localScale = scale;
            position = this.legendSelectPortraits[3].localPosition;
            position.x = UnityEngine.Mathf.Lerp(position.x, 0, UnityEngine.Time.deltaTime * 8f * this.swipeSpeed);
            this.legendSelectPortraits[3].localPosition = position;
            position = this.legendSelectPortraits[3].localPosition;
            position.z = UnityEngine.Mathf.Lerp(position.z, 0.16f, UnityEngine.Time.deltaTime * 8f * this.swipeSpeed);
            this.legendSelectPortraits[3].localPosition = position;

            // The new centre's grey level moves toward 0.5, from either side, because lerp works
            // in both directions.
            color = this.legendSelectPortraitRenderers[3].material.color;
            color.r = UnityEngine.Mathf.Lerp(color.r, 0.5f, UnityEngine.Time.deltaTime * 6f * this.swipeSpeed);
            this.legendSelectPortraitRenderers[3].material.color = color;
            color = this.legendSelectPortraitRenderers[3].material.color;
            color.g = color.r;
            this.legendSelectPortraitRenderers[3].material.color = color;
            color = this.legendSelectPortraitRenderers[3].material.color;
            color.b = color.r;
            this.legendSelectPortraitRenderers[3].material.color = color;

            // Index 1 is the portrait pushed out on the left. Its alpha falls to zero and its
            // renderer is turned off.
            if (!(this.legendSelectPortraitRenderers[1].material.color.a <= 0))
            {
                color = this.legendSelectPortraitRenderers[1].material.color;
                color.a = color.a - UnityEngine.Time.deltaTime * 6f * this.swipeSpeed;
                this.legendSelectPortraitRenderers[1].material.color = color;
                if (!(this.legendSelectPortraitRenderers[1].material.color.a > 0))
                {
                    color = this.legendSelectPortraitRenderers[1].material.color;
                    color.a = 0;
                    this.legendSelectPortraitRenderers[1].material.color = color;
                    this.legendSelectPortraitRenderers[1].enabled = false;
                }
            }
            // Index 4 fades in. Its renderer is enabled before alpha rises so the fade is visible.
            // Alpha is clamped at 1, which makes this block skip on later calls.
            if (!(this.legendSelectPortraitRenderers[4].material.color.a >= 1))
            {
                if (!this.legendSelectPortraitRenderers[4].enabled)
                {
                    this.legendSelectPortraitRenderers[4].enabled = true;
                }
                color = this.legendSelectPortraitRenderers[4].material.color;
                color.a = color.a + UnityEngine.Time.deltaTime * 6f * this.swipeSpeed;
                this.legendSelectPortraitRenderers[4].material.color = color;
                if (!(this.legendSelectPortraitRenderers[4].material.color.a <= 1))
                {
                    color = this.legendSelectPortraitRenderers[4].material.color;
                    color.a = 1;
                    this.legendSelectPortraitRenderers[4].material.color = color;
                }
            }
        }
        else if (this.swipingRight)
        {
            UnityEngine.Vector3 scale;
            UnityEngine.Vector3 position;
            UnityEngine.Color color;

            // A right swipe mirrors the left one: index 0 comes in at x -2.75, 2 moves to x 2.75,
            // 1 takes the centre, and 3 shrinks out to x 3.5 and fades. Nothing here clears the
            // swipe flags, and the lerps only approach their targets.
            scale = this.legendSelectPortraits[0].localScale;
            scale.x = UnityEngine.Mathf.Lerp(scale.x, 0.7f, UnityEngine.Time.deltaTime * 8f * this.swipeSpeed);
            this.legendSelectPortraits[0].localScale = scale;
            scale = this.legendSelectPortraits[0].localScale;
            scale.y = scale.x;
            this.legendSelectPortraits[0].localScale = scale;
            scale = this.legendSelectPortraits[0].localScale;
            scale.z = scale.x;
            this.legendSelectPortraits[0].localScale = scale;
            position = this.legendSelectPortraits[0].localPosition;
            position.x = UnityEngine.Mathf.Lerp(position.x, -2.75f, UnityEngine.Time.deltaTime * 8f * this.swipeSpeed);
            this.legendSelectPortraits[0].localPosition = position;
            position = this.legendSelectPortraits[0].localPosition;
            position.z = UnityEngine.Mathf.Lerp(position.z, 0.39f, UnityEngine.Time.deltaTime * 8f * this.swipeSpeed);
            this.legendSelectPortraits[0].localPosition = position;

            // Index 3 is the slot leaving on the right, with scale 0.4 and z 0.5.
            scale = this.legendSelectPortraits[3].localScale;
            scale.x = UnityEngine.Mathf.Lerp(scale.x, 0.4f, UnityEngine.Time.deltaTime * 8f * this.swipeSpeed);
            this.legendSelectPortraits[3].localScale = scale;
            scale = this.legendSelectPortraits[3].localScale;
            scale.y = scale.x;
            this.legendSelectPortraits[3].localScale = scale;
            scale = this.legendSelectPortraits[3].localScale;
            scale.z = scale.x;
            this.legendSelectPortraits[3].localScale = scale;
            position = this.legendSelectPortraits[3].localPosition;
            position.x = UnityEngine.Mathf.Lerp(position.x, 3.5f, UnityEngine.Time.deltaTime * 8f * this.swipeSpeed);
            this.legendSelectPortraits[3].localPosition = position;
            position = this.legendSelectPortraits[3].localPosition;
            position.z = UnityEngine.Mathf.Lerp(position.z, 0.5f, UnityEngine.Time.deltaTime * 8f * this.swipeSpeed);
            this.legendSelectPortraits[3].localPosition = position;

            scale = this.legendSelectPortraits[2].localScale;
            scale.x = UnityEngine.Mathf.Lerp(scale.x, 0.7f, UnityEngine.Time.deltaTime * 8f * this.swipeSpeed);
            this.legendSelectPortraits[2].localScale = scale;
            scale = this.legendSelectPortraits[2].localScale;
            scale.y = scale.x;
            this.legendSelectPortraits[2].localScale = scale;
            scale = this.legendSelectPortraits[2].localScale;
            scale.z = scale.x;
            this.legendSelectPortraits[2].localScale = scale;
            position = this.legendSelectPortraits[2].localPosition;
            position.x = UnityEngine.Mathf.Lerp(position.x, 2.75f, UnityEngine.Time.deltaTime * 8f * this.swipeSpeed);
            this.legendSelectPortraits[2].localPosition = position;
            position = this.legendSelectPortraits[2].localPosition;
            position.z = UnityEngine.Mathf.Lerp(position.z, 0.39f, UnityEngine.Time.deltaTime * 8f * this.swipeSpeed);
            this.legendSelectPortraits[2].localPosition = position;

            // Index 2 dims toward 0.25 as it leaves the centre, the same as in the left swipe.
            color = this.legendSelectPortraitRenderers[2].material.color;
            color.r = UnityEngine.Mathf.Lerp(color.r, 0.25f, UnityEngine.Time.deltaTime * 6f * this.swipeSpeed);
            this.legendSelectPortraitRenderers[2].material.color = color;
            color = this.legendSelectPortraitRenderers[2].material.color;
            color.g = color.r;
            this.legendSelectPortraitRenderers[2].material.color = color;
            color = this.legendSelectPortraitRenderers[2].material.color;
            color.b = color.r;
            this.legendSelectPortraitRenderers[2].material.color = color;

            // Index 1 becomes the centre slot, with scale 0.82, x 0 and z 0.16.
            scale = this.legendSelectPortraits[1].localScale;
            scale.x = UnityEngine.Mathf.Lerp(scale.x, 0.82f, UnityEngine.Time.deltaTime * 8f * this.swipeSpeed);
            this.legendSelectPortraits[1].localScale = scale;
            scale = this.legendSelectPortraits[1].localScale;
            scale.y = scale.x;
            this.legendSelectPortraits[1].localScale = scale;
            scale = this.legendSelectPortraits[1].localScale;
            scale.z = scale.x;
            this.legendSelectPortraits[1].localScale = scale;
            position = this.legendSelectPortraits[1].localPosition;
            position.x = UnityEngine.Mathf.Lerp(position.x, 0, UnityEngine.Time.deltaTime * 8f * this.swipeSpeed);
            this.legendSelectPortraits[1].localPosition = position;
            position = this.legendSelectPortraits[1].localPosition;
            position.z = UnityEngine.Mathf.Lerp(position.z, 0.16f, UnityEngine.Time.deltaTime * 8f * this.swipeSpeed);
            this.legendSelectPortraits[1].localPosition = position;

            // The incoming centre slot, index 1, moves its grey level toward 0.5.
            color = this.legendSelectPortraitRenderers[1].material.color;
            color.r = UnityEngine.Mathf.Lerp(color.r, 0.5f, UnityEngine.Time.deltaTime * 6f * this.swipeSpeed);
            this.legendSelectPortraitRenderers[1].material.color = color;
            color = this.legendSelectPortraitRenderers[1].material.color;
            color.g = color.r;
            this.legendSelectPortraitRenderers[1].material.color = color;
            color = this.legendSelectPortraitRenderers[1].material.color;
            color.b = color.r;
            this.legendSelectPortraitRenderers[1].material.color = color;

            // Index 3 fades out and is disabled, mirroring index 1 in the left swipe.
            if (!(this.legendSelectPortraitRenderers[3].material.color.a <= 0))
            {
                color = this.legendSelectPortraitRenderers[3].material.color;
                color.a = color.a - UnityEngine.Time.deltaTime * 6f * this.swipeSpeed;
                this.legendSelectPortraitRenderers[3].material.color = color;
                if (!(this.legendSelectPortraitRenderers[3].material.color.a > 0))
                {
                    color = this.legendSelectPortraitRenderers[3].material.color;
                    color.a = 0;
                    this.legendSelectPortraitRenderers[3].material.color = color;
                    this.legendSelectPortraitRenderers[3].enabled = false;
                }
            }
            // Index 0 is enabled and faded in to full alpha, clamped at 1, mirroring index 4 in
            // the left swipe.
            if (!(this.legendSelectPortraitRenderers[0].material.color.a >= 1))
            {
                if (!this.legendSelectPortraitRenderers[0].enabled)
                {
                    this.legendSelectPortraitRenderers[0].enabled = true;
                }
                color = this.legendSelectPortraitRenderers[0].material.color;
                color.a = color.a + UnityEngine.Time.deltaTime * 6f * this.swipeSpeed;
                this.legendSelectPortraitRenderers[0].material.color = color;
                if (!(this.legendSelectPortraitRenderers[0].material.color.a <= 1))
                {
                    color = this.legendSelectPortraitRenderers[0].material.color;
                    color.a = 1;
                    this.legendSelectPortraitRenderers[0].material.color = color;
                }
            }
        }

        // The legend select menu opens by moving its root to depth 0 at once and growing its scale
        // at rate 15.
        if (this.showLegendSelect)
        {
            if (this.legendSelectMenuScaleRoot.localPosition.z != 0)
            {
                UnityEngine.Vector3 menuPosition = this.legendSelectMenuScaleRoot.localPosition;
                menuPosition.z = 0;
                this.legendSelectMenuScaleRoot.localPosition = menuPosition;
            }
            if (!(this.legendSelectMenuScaleRoot.localScale.x >= 1))
            {
                UnityEngine.Vector3 menuScale = this.legendSelectMenuScaleRoot.localScale;
                menuScale.x = UnityEngine.Mathf.Lerp(menuScale.x, 1f, UnityEngine.Time.deltaTime * 15f);
                this.legendSelectMenuScaleRoot.localScale = menuScale;
                // Lerp alone would stop short of 1, so once x reaches 0.999 it is snapped to 1.
                // The x >= 1 check then skips this block on later calls.
                if (!(this.legendSelectMenuScaleRoot.localScale.x < 0.999f))
                {
                    menuScale = this.legendSelectMenuScaleRoot.localScale;
                    menuScale.x = 1f;
                    this.legendSelectMenuScaleRoot.localScale = menuScale;
                }
                menuScale = this.legendSelectMenuScaleRoot.localScale;
                menuScale.y = menuScale.x;
                this.legendSelectMenuScaleRoot.localScale = menuScale;
                menuScale = this.legendSelectMenuScaleRoot.localScale;
                menuScale.z = menuScale.x;
                this.legendSelectMenuScaleRoot.localScale = menuScale;
            }
        }
        else if (!this.showLegendSelect)
        {
            // Closing shrinks faster, at rate 22, and snaps to 0 once x falls to 0.15 or below,
            // then pushes the root to depth -15. At 60 frames per second t is about 0.367, so from
            // 1 the scale goes 0.633, 0.401, 0.254, 0.161, 0.102, and the fifth call snaps it.
            if (!(this.legendSelectMenuScaleRoot.localScale.x <= 0))
            {
                UnityEngine.Vector3 menuScale = this.legendSelectMenuScaleRoot.localScale;
                menuScale.x = UnityEngine.Mathf.Lerp(menuScale.x, 0f, UnityEngine.Time.deltaTime * 22f);
                this.legendSelectMenuScaleRoot.localScale = menuScale;
                if (!(this.legendSelectMenuScaleRoot.localScale.x > 0.15f))
                {
                    menuScale = this.legendSelectMenuScaleRoot.localScale;
                    menuScale.x = 0;
                    this.legendSelectMenuScaleRoot.localScale = menuScale;
                    UnityEngine.Vector3 menuPosition = this.legendSelectMenuScaleRoot.localPosition;
                    menuPosition.z = -15;
                    this.legendSelectMenuScaleRoot.localPosition = menuPosition;
                }
                // y and z copy x after any snap, so the menu stays uniformly scaled and all three
                // axes reach 0 on the same call.
                menuScale = this.legendSelectMenuScaleRoot.localScale;
                menuScale.y = menuScale.x;
                this.legendSelectMenuScaleRoot.localScale = menuScale;
                menuScale = this.legendSelectMenuScaleRoot.localScale;
                menuScale.z = menuScale.x;
                this.legendSelectMenuScaleRoot.localScale = menuScale;
            }
        }

        // When shown, every main menu item eases toward x 2.1 at rate 10 and snaps there once
        // within 0.002 of it.
        if (this.showMainMenu)
        {
            for (int i = 0; i < this.mainMenuTransforms.Length; i++)
            {
                if (!(this.mainMenuTransforms[i].localPosition.x >= 2.1f))
                {
                    UnityEngine.Vector3 itemPosition = this.mainMenuTransforms[i].localPosition;
                    itemPosition.x = UnityEngine.Mathf.Lerp(itemPosition.x, 2.1f, UnityEngine.Time.deltaTime * 10f);
                    this.mainMenuTransforms[i].localPosition = itemPosition;
                    if (!(this.mainMenuTransforms[i].localPosition.x < 2.098f))
                    {
                        itemPosition = this.mainMenuTransforms[i].localPosition;
                        itemPosition.x = 2.1f;
                        this.mainMenuTransforms[i].localPosition = itemPosition;
                    }
                }
            }
        }
        else if (!this.showMainMenu)
        {
            // Hidden items are staggered: item i targets x -2 - i, so item 0 rests at -2, item 1
            // at -3 and so on. Each item snaps once it is within 0.01 of its own target.
            for (int i = 0; i < this.mainMenuTransforms.Length; i++)
            {
                if (!(this.mainMenuTransforms[i].localPosition.x <= -2 - i))
                {
                    UnityEngine.Vector3 itemPosition = this.mainMenuTransforms[i].localPosition;
                    itemPosition.x = UnityEngine.Mathf.Lerp(itemPosition.x, -2 - i, UnityEngine.Time.deltaTime * 10f);
                    this.mainMenuTransforms[i].localPosition = itemPosition;
                    if (!(this.mainMenuTransforms[i].localPosition.x > -2 - i + 0.01f))
                    {
                        itemPosition = this.mainMenuTransforms[i].localPosition;
                        itemPosition.x = -2 - i;
                        this.mainMenuTransforms[i].localPosition = itemPosition;
                    }
                }
            }
        }

        // The tap prompt fades in only to half opacity, at 0.5 per second, so from 0 it takes one
        // second. Its renderer is enabled first so the fade is visible.
        if (this.showTapToContinue)
        {
            if (!(this.tapToContinueText.material.color.a >= 0.5f))
            {
                if (!this.tapToContinueText.enabled)
                {
                    this.tapToContinueText.enabled = true;
                }
                UnityEngine.Color tapColor = this.tapToContinueText.material.color;
                tapColor.a = tapColor.a + UnityEngine.Time.deltaTime * 0.5f;
                this.tapToContinueText.material.color = tapColor;
                if (!(this.tapToContinueText.material.color.a < 0.5f))
                {
                    tapColor = this.tapToContinueText.material.color;
                    tapColor.a = 0.5f;
                    this.tapToContinueText.material.color = tapColor;
                }
            }
        }
        else if (!this.showTapToContinue)
        {
            // Hiding fades at 1 per second, then pins alpha at 0 and disables the renderer so this
            // block stops running.
            if (!(this.tapToContinueText.material.color.a <= 0))
            {
                UnityEngine.Color tapColor = this.tapToContinueText.material.color;
                tapColor.a = tapColor.a - UnityEngine.Time.deltaTime;
                this.tapToContinueText.material.color = tapColor;
                if (!(this.tapToContinueText.material.color.a > 0))
                {
                    tapColor = this.tapToContinueText.material.color;
                    tapColor.a = 0;
                    this.tapToContinueText.material.color = tapColor;
                    this.tapToContinueText.enabled = false;
                }
            }
        }

        // partialDim dims the art to half alpha, and clearing it brings the art back to full. Both
        // directions run at 1.5 per second and clamp, so a full change between 1 and 0.5 takes one
        // third of a second.
        if (this.partialDim)
        {
            if (!(this.lostFrontierArt.material.color.a <= 0.5f))
            {
                UnityEngine.Color artColor = this.lostFrontierArt.material.color;
                artColor.a = artColor.a - UnityEngine.Time.deltaTime * 1.5f;
                this.lostFrontierArt.material.color = artColor;
                if (!(this.lostFrontierArt.material.color.a >= 0.5f))
                {
                    artColor = this.lostFrontierArt.material.color;
                    artColor.a = 0.5f;
                    this.lostFrontierArt.material.color = artColor;
                }
            }
        }
        else if (!this.partialDim)
        {
            if (!(this.lostFrontierArt.material.color.a >= 1f))
            {
                UnityEngine.Color artColor = this.lostFrontierArt.material.color;
                artColor.a = artColor.a + UnityEngine.Time.deltaTime * 1.5f;
                this.lostFrontierArt.material.color = artColor;
                if (!(this.lostFrontierArt.material.color.a <= 1))
                {
                    artColor = this.lostFrontierArt.material.color;
                    artColor.a = 1;
                    this.lostFrontierArt.material.color = artColor;
                }
            }
        }

        // Zooming eases the orthographic size toward one unit below defaultOrthoSize. A smaller
        // orthographic size shows less of the world, so the view closes in. Example: with
        // defaultOrthoSize 5 at 60 frames per second, t is 0.035, and the first step goes from 5
        // to 4.965.
        if (this.zoom)
        {
            this.cameraLens.orthographicSize = UnityEngine.Mathf.Lerp(this.cameraLens.orthographicSize, this.defaultOrthoSize - 1, UnityEngine.Time.deltaTime * 2.1f);
        }
        else
        {
            this.cameraLens.orthographicSize = UnityEngine.Mathf.Lerp(this.cameraLens.orthographicSize, this.defaultOrthoSize, UnityEngine.Time.deltaTime * 2.1f);
        }
        // side is placed after the size change so it follows the camera's current left edge.
        // Viewport (0, 0.5) is the middle of the left edge, and z 0 asks for a point at zero
        // distance from the camera.
        this.side.position = this.cameraLens.ViewportToWorldPoint(new UnityEngine.Vector3(0, 0.5f, 0));

        // Showing the title raises its alpha by 1 per second and enables its renderer if it is
        // off. The block ends once alpha reaches 1 or more.
        if (this.showLostFrontier)
        {
            if (!(this.lostFrontierTextRenderer.material.color.a >= 1))
            {
                UnityEngine.Color titleColor = this.lostFrontierTextRenderer.material.color;
                titleColor.a = titleColor.a + UnityEngine.Time.deltaTime;
                this.lostFrontierTextRenderer.material.color = titleColor;
                if (!this.lostFrontierTextRenderer.enabled)
                {
                    this.lostFrontierTextRenderer.enabled = true;
                }
            }
            // The title slides right toward x -3.55 at rate 4 and snaps once it is within 0.01 of
            // it.
            if (!(this.lostFrontierText.localPosition.x >= -3.55f))
            {
                UnityEngine.Vector3 titlePosition = this.lostFrontierText.localPosition;
                titlePosition.x = UnityEngine.Mathf.Lerp(titlePosition.x, -3.55f, UnityEngine.Time.deltaTime * 4f);
                this.lostFrontierText.localPosition = titlePosition;
                if (!(this.lostFrontierText.localPosition.x < -3.56f))
                {
                    titlePosition = this.lostFrontierText.localPosition;
                    titlePosition.x = -3.55f;
                    this.lostFrontierText.localPosition = titlePosition;
                }
            }
        }
        else if (!this.showLostFrontier)
        {
            // Hiding fades faster, at 2.5 per second, and disables the renderer once alpha is at
            // or below 0. Alpha stays wherever the subtraction left it, and the show branch raises
            // it from there.
            if (!(this.lostFrontierTextRenderer.material.color.a <= 0))
            {
                UnityEngine.Color titleColor = this.lostFrontierTextRenderer.material.color;
                titleColor.a = titleColor.a - UnityEngine.Time.deltaTime * 2.5f;
                this.lostFrontierTextRenderer.material.color = titleColor;
                if (!(this.lostFrontierTextRenderer.material.color.a > 0))
                {
                    this.lostFrontierTextRenderer.enabled = false;
                }
            }
            // The title slides back toward x -5 at rate 8, twice the show rate, and snaps once it
            // is within 0.01 of it.
            if (!(this.lostFrontierText.localPosition.x <= -5f))
            {
                UnityEngine.Vector3 titlePosition = this.lostFrontierText.localPosition;
                titlePosition.x = UnityEngine.Mathf.Lerp(titlePosition.x, -5f, UnityEngine.Time.deltaTime * 8f);
                this.lostFrontierText.localPosition = titlePosition;
                if (!(this.lostFrontierText.localPosition.x > -4.99f))
                {
                    titlePosition = this.lostFrontierText.localPosition;
                    titlePosition.x = -5f;
                    this.lostFrontierText.localPosition = titlePosition;
                }
            }
        }
    }
}
