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

	/// <summary>
	/// Types textSpeed characters a second. "@b" and "@n" go on in the row's next mesh, placed
	/// after the last one, in colour 1 or 0 of textColors; past rightEdge a space or a wide
	/// character starts the next row at leftEdge. Stops at the end of the string.
	/// </summary>
	public virtual void Update ()
	{
		internalTimer += Time.deltaTime * textSpeed;
		while(internalTimer >= 1 && enabled)
		{
			internalTimer -= 1;
			if(nextChar >= targetString.Length)
			{
				enabled = false;
			}
			else if(targetString[nextChar] == '@' && nextChar + 1 < targetString.Length)
			{
				startMesh(currentRow, currentMesh + 1, targetString[nextChar + 1] == 'b' ? 1 : 0);
				nextChar += 2;
			}
			else
			{
				var c = targetString[nextChar];
				nextChar++;
				if((c == ' ' || c > 127) && currentRow + 1 < rows.Length && rows[currentRow].textRenderer[currentMesh].bounds.max.x > rightEdge.position.x)
				{
					startMesh(currentRow + 1, 0, rows[currentRow].textRenderer[currentMesh].sharedMaterial == textColors[1] ? 1 : 0);
					if(c == ' ')
					{
						continue;
					}
				}
				rows[currentRow].textMesh[currentMesh].text += c;
			}
		}
	}

	/// <summary>
	/// Shows mesh `mesh` of row `row` in the given colour, at leftEdge or after the mesh before it;
	/// a row with no mesh left goes on in the current one.
	/// </summary>
	public virtual void startMesh (int row, int mesh, int colour)
	{
		if(mesh >= rows[row].textMesh.Length)
		{
			return;
		}
		var position = rows[row].textTransform[mesh].position;
		position.x = mesh == 0 ? leftEdge.position.x : rows[row].textRenderer[mesh - 1].bounds.max.x;
		rows[row].textTransform[mesh].position = position;
		rows[row].textRenderer[mesh].material = textColors[colour];
		rows[row].textRenderer[mesh].enabled = true;
		currentRow = row;
		currentMesh = mesh;
	}
}
