using UnityEngine;

public class SwitchScreenScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Scene is marked LOADING first so GameState ignores back presses during the load.
		Constants.Current_Scene = Constants.Android_Scene.LOADING;
		Application.LoadLevel("New_Swamp");
	}
	
	// Update is called once per frame
	void Update () {

	}
}
