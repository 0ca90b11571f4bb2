/*
 * Replaces the open scenes with the mainMenu scene when this component starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class GoToMain : MonoBehaviour {
    public virtual void Start() {
        SceneManager.LoadScene("mainMenu");
    }
    public virtual void Update() {
    }
}
