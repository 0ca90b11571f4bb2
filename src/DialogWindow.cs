/*
 * Lays out a resizable parchment dialog in the X/Z plane every frame, in play mode and in the
 * editor. Parchment pieces 0 and 8 are the two opposite corners, and every other piece, pole and
 * wooden rail is placed and stretched between them. Each object's own Y position is kept
 * unchanged. Moving piece 0 or 8 resizes the whole frame. The parchment array needs indices 0 to
 * 8, the poles 0 to 1, and the wood arrays 0 to 5.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
[Serializable]
public class DialogWindow : MonoBehaviour
{
    public Transform[] parchmentTransform;
    public SpriteRenderer[] parchmentRenderer;
    public Transform[] poleTransform;
    public Renderer[] poleRenderer;
    public Transform[] longWoodTransform;
    public SpriteRenderer[] longWoodRenderer;
    public Transform groupParent;
    public Transform topBanner;
    public Vector3 topBannerOffset;

    public virtual void Update()
    {
        // The layout is recomputed from scratch on every call, so stretched scales and the banner
        // offset never build up across frames.
        redraw();
    }

    public virtual void redraw()
    {
        // Piece 1 starts one width of piece 0 to its right, on piece 0's row.
        parchmentTransform[1].position = new Vector3(parchmentTransform[0].position.x + parchmentRenderer[0].bounds.size.x, parchmentTransform[1].position.y, parchmentTransform[0].position.z);
        parchmentTransform[2].position = new Vector3(parchmentTransform[8].position.x, parchmentTransform[2].position.y, parchmentTransform[0].position.z);
        // bounds.size reflects the current scale, so the stretched axis is reset to 1 before
        // measuring. The scale then becomes gap divided by unscaled size. For example, a gap of 3
        // with a width of 0.5 at scale 1 gives scale 6.
        var scale1 = parchmentTransform[1].localScale;
        scale1.x = 1;
        parchmentTransform[1].localScale = scale1;
        parchmentTransform[1].localScale = new Vector3(Mathf.Abs(parchmentTransform[2].position.x - parchmentTransform[1].position.x) / parchmentRenderer[1].bounds.size.x, parchmentTransform[1].localScale.y, parchmentTransform[1].localScale.z);
        // Piece 3 sits one depth of piece 0 below it on Z, and its local Y scale then spans the Z
        // distance down to piece 8.
        parchmentTransform[3].position = new Vector3(parchmentTransform[0].position.x, parchmentTransform[3].position.y, parchmentTransform[0].position.z - parchmentRenderer[0].bounds.size.z);
        var scale2 = parchmentTransform[3].localScale;
        scale2.y = 1;
        parchmentTransform[3].localScale = scale2;
        parchmentTransform[3].localScale = new Vector3(parchmentTransform[3].localScale.x, Mathf.Abs(parchmentTransform[8].position.z - parchmentTransform[3].position.z) / parchmentRenderer[3].bounds.size.z, parchmentTransform[3].localScale.z);
        // Pieces 6 and 7 share piece 8's Z row, and 7 is stretched from piece 1's X to piece 8's
        // X.
        parchmentTransform[6].position = new Vector3(parchmentTransform[0].position.x, parchmentTransform[6].position.y, parchmentTransform[8].position.z);
        parchmentTransform[7].position = new Vector3(parchmentTransform[1].position.x, parchmentTransform[7].position.y, parchmentTransform[8].position.z);
        var scale3 = parchmentTransform[7].localScale;
        scale3.x = 1;
        parchmentTransform[7].localScale = scale3;
        parchmentTransform[7].localScale = new Vector3(Mathf.Abs(parchmentTransform[8].position.x - parchmentTransform[7].position.x) / parchmentRenderer[7].bounds.size.x, parchmentTransform[7].localScale.y, parchmentTransform[7].localScale.z);
        // Pieces 5 and 4 are placed on piece 3's Z row before they are stretched toward piece 8.
        parchmentTransform[5].position = new Vector3(parchmentTransform[2].position.x, parchmentTransform[5].position.y, parchmentTransform[3].position.z);
        var scale4 = parchmentTransform[5].localScale;
        scale4.y = 1;
        parchmentTransform[5].localScale = scale4;
        parchmentTransform[5].localScale = new Vector3(parchmentTransform[5].localScale.x, Mathf.Abs(parchmentTransform[8].position.z - parchmentTransform[5].position.z) / parchmentRenderer[5].bounds.size.z, parchmentTransform[5].localScale.z);
        parchmentTransform[4].position = new Vector3(parchmentTransform[1].position.x, parchmentTransform[4].position.y, parchmentTransform[3].position.z);
        var scale5 = parchmentTransform[4].localScale;
        scale5.y = 1;
        parchmentTransform[4].localScale = scale5;
        // Piece 4 gets 1.5 more units of scale than the gap needs on this axis.
        parchmentTransform[4].localScale = new Vector3(parchmentTransform[4].localScale.x, Mathf.Abs(parchmentTransform[4].position.z - parchmentTransform[8].position.z) / parchmentRenderer[4].bounds.size.z + 1.5f, parchmentTransform[4].localScale.z);
        var scale6 = parchmentTransform[4].localScale;
        scale6.x = 1;
        parchmentTransform[4].localScale = scale6;
        parchmentTransform[4].localScale = new Vector3(Mathf.Abs(parchmentTransform[8].position.x - parchmentTransform[4].position.x) / parchmentRenderer[4].bounds.size.x, parchmentTransform[4].localScale.y, parchmentTransform[4].localScale.z);
        // The fixed offsets here and below are multiplied by groupParent's X scale, so they grow
        // with the whole group.
        poleTransform[0].position = new Vector3(parchmentTransform[0].position.x - 0.09f * groupParent.localScale.x, poleTransform[0].position.y, parchmentTransform[0].position.z);
        var scale7 = poleTransform[0].localScale;
        scale7.y = 1;
        poleTransform[0].localScale = scale7;
        // Each pole is as tall as the Z distance between corners 0 and 8, plus piece 8's depth.
        poleTransform[0].localScale = new Vector3(poleTransform[0].localScale.x, (Mathf.Abs(parchmentTransform[0].position.z - parchmentTransform[8].position.z) + parchmentRenderer[8].bounds.size.z) / poleRenderer[0].bounds.size.z, poleTransform[0].localScale.z);
        poleTransform[1].position = new Vector3(parchmentTransform[2].position.x + 0.09f * groupParent.localScale.x + parchmentRenderer[2].bounds.size.x, poleTransform[1].position.y, parchmentTransform[0].position.z);
        // Pole 1 copies pole 0's scale, so the two match only if their unscaled sizes are equal.
        poleTransform[1].localScale = new Vector3(poleTransform[1].localScale.x, poleTransform[0].localScale.y, poleTransform[1].localScale.z);
        // The first rail has two ends, 0 at the left and 2 at the right. Middle segment 1 starts
        // after end 0 and is stretched up to end 2.
        longWoodTransform[0].position = new Vector3(parchmentTransform[0].position.x - 0.32f * groupParent.localScale.x, longWoodTransform[0].position.y, parchmentTransform[0].position.z + 0.43f * groupParent.localScale.x);
        longWoodTransform[2].position = new Vector3(parchmentTransform[2].position.x + 0.02f * groupParent.localScale.x + parchmentRenderer[2].bounds.size.x, longWoodTransform[2].position.y, parchmentTransform[2].position.z + 0.43f * groupParent.localScale.x);
        longWoodTransform[1].position = new Vector3(longWoodTransform[0].position.x + longWoodRenderer[0].bounds.size.x, longWoodTransform[1].position.y, longWoodTransform[0].position.z);
        var scale8 = longWoodTransform[1].localScale;
        scale8.x = 1;
        longWoodTransform[1].localScale = scale8;
        longWoodTransform[1].localScale = new Vector3(Mathf.Abs(longWoodTransform[2].position.x - longWoodTransform[1].position.x) / longWoodRenderer[1].bounds.size.x, longWoodTransform[1].localScale.y, longWoodTransform[1].localScale.z);
        // The second rail runs the other way. End 3 sits right of piece 8, segment 4 starts one
        // width of end 3 to its left, and 4 is stretched to end 5 at the left.
        longWoodTransform[3].position = new Vector3(parchmentTransform[8].position.x + 0.67f * groupParent.localScale.x, longWoodTransform[3].position.y, parchmentTransform[8].position.z - 0.8f * groupParent.localScale.x);
        longWoodTransform[5].position = new Vector3(parchmentTransform[6].position.x - 0.02f * groupParent.localScale.x, longWoodTransform[5].position.y, longWoodTransform[3].position.z);
        longWoodTransform[4].position = new Vector3(longWoodTransform[3].position.x - longWoodRenderer[3].bounds.size.x, longWoodTransform[4].position.y, longWoodTransform[3].position.z);
        var scale9 = longWoodTransform[4].localScale;
        scale9.x = 1;
        longWoodTransform[4].localScale = scale9;
        longWoodTransform[4].localScale = new Vector3(Mathf.Abs(longWoodTransform[4].position.x - longWoodTransform[5].position.x) / longWoodRenderer[4].bounds.size.x, longWoodTransform[4].localScale.y, longWoodTransform[4].localScale.z);
        // A Unity object tests false when it is unassigned or destroyed, so the banner is
        // optional.
        if (topBanner)
        {
            // Uses piece 1's bounds after it has been stretched, so this must run after the
            // stretch above. The banner goes half that width left of piece 2, on piece 1's row.
            topBanner.position = new Vector3(parchmentTransform[2].position.x - 0.5f * parchmentRenderer[1].bounds.size.x, topBanner.position.y, parchmentTransform[1].position.z);
            topBanner.position = new Vector3(topBanner.position.x, parchmentTransform[1].position.y, topBanner.position.z);
            // The offset is added after the anchored position, so it is always measured from that
            // anchor.
            topBanner.position += topBannerOffset;
        }
    }
}
