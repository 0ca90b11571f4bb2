/*
 * Each frame, once Start has found the DATABASE object, copies its androidCloudString into a
 * TextMesh.
 */
using UnityEngine;

[System.Serializable]
public class AndroidCloudPrintout : MonoBehaviour
{
	public TextMesh myTextMesh;
	public Database DB;
	
	public virtual void Start()
	{
if (GameObject.Find("DATABASE"))
{
	DB =  (Database) GameObject.Find("DATABASE").GetComponent(typeof(Database));
}
	}
	
	public virtual void Update()
	{
if (DB)
{
	myTextMesh.text = DB.androidCloudString;
}
	}
	
}
