/*
 * Looks up the DATABASE object at start and, on the first frame it exists, sets the database
 * victory condition if the pending level is myMap.
 */
using UnityEngine;

public class ChangeVictoryCondition : MonoBehaviour{

	public Database DB;
	
	public int myMap;
	public VictoryCondition myCondition;
	void Start() {
		if (GameObject.Find("DATABASE")) {
			DB = (Database)GameObject.Find("DATABASE").GetComponent(typeof(Database));
		}
	}
	void Update() {
		// The component disables itself after one check either way, but without a database it
		// keeps checking every frame.
		if (DB && DB.levelToLoad != myMap) {
			this.enabled = false;
		} else if (DB && DB.levelToLoad == myMap) {
			DB.victoryCondition = myCondition;
			this.enabled = false;
		}
	}
	

}
