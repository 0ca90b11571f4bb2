using UnityEngine;

/// <summary>
/// Empty component; Main is an empty method with no callers in these files.
/// </summary>
[System.Serializable]
public class AnalyticBox : MonoBehaviour
{	
	public virtual void Main()
	{
	}
	
}
