using UnityEngine;

/// <summary>
/// Empty component.
/// </summary>
[System.Serializable]
public class AnalyticBox : MonoBehaviour
{	
}
