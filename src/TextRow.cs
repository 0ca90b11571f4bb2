/*
 * Serializable bundle of text meshes, their transforms and renderers, set in the inspector.
 */
using UnityEngine;


[System.Serializable]
public class  TextRow {
	public TextMesh[] textMesh;
	public Transform[] textTransform;
	public Renderer[] textRenderer;
	}
