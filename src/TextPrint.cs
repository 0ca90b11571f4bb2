using UnityEngine;

/// <summary>
/// Prints targetString across rows of text meshes.
/// </summary>
[System.Serializable]
public class TextPrint : MonoBehaviour
{
	public string targetString;
	public Transform leftEdge;
	public Transform rightEdge;
	
	public TextRow[] rows;
	public Material[] textColors;
	public int currentRow;
	public int currentMesh;
	public int nextChar;
	private float internalTimer = 1.0f;

	public float textSpeed = 10;

	/// <summary>
	/// Caches each mesh's transform and renderer; textTransform and textRenderer must be at least
	/// as long as textMesh in each row.
	/// </summary>
	public virtual void Awake ()
	{
		enabled = false;
		for(var h = 0; h < rows.Length; h++)
		{
			for(var i = 0; i < rows[h].textMesh.Length; i++)
			{
				rows[h].textTransform[i] = rows[h].textMesh[i].gameObject.GetComponent(typeof(Transform)) as  Transform;
				rows[h].textRenderer[i] = rows[h].textMesh[i].gameObject.GetComponent(typeof(Renderer)) as  Renderer;
			}
		}
		
	}

	/// <summary>
	/// Clears and hides every mesh and restarts at row 0, mesh 0, character 0, showing only the
	/// first mesh.
	/// </summary>
	public virtual void printText (string whatText)
	{
		targetString = whatText;
		enabled = true;
		currentRow = 0;
		currentMesh = 0;
		nextChar = 0;
		for(var h = 0; h < rows.Length; h++)
		{
			for(var i = 0; i < rows[h].textMesh.Length; i++)
			{
				rows[h].textMesh[i].text = "";
				rows[h].textRenderer[i].enabled = false;
			}
		}
		rows[0].textRenderer[0].enabled = true;
	}
}
