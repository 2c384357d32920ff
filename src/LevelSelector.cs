/*
 * Steps through arenas, storing the chosen scene name and index in GameController and showing that
 * arena's screenshot sprite and name.
 */
using UnityEngine;

public class LevelSelector : MonoBehaviour {
	
	public tk2dSprite LevelShot;
	public tk2dTextMesh LevelNameView;
	
	public int CurrentLevel=0;
	public int AllowedLevels =0;
	
	public string[] LevelNames;
	public string[] sceneNames;
	
	void Start () {
		GameController.Arena = sceneNames[CurrentLevel];
		GameController.ArenaID = CurrentLevel;
		updateViewAssets();
	}
	
	void Update () {
	}
	
	void changeLevel(object val){
		CurrentLevel += System.Convert.ToInt32( val );
		// Wraps at both ends, e.g. with 3 levels, 2 plus 1 gives 0 and 0 minus 1 gives 2.
		CurrentLevel = CurrentLevel > AllowedLevels - 1 ? 0 : (CurrentLevel < 0 ? AllowedLevels - 1 : CurrentLevel ) ;
		
		GameController.Arena = sceneNames[CurrentLevel];
		GameController.ArenaID = CurrentLevel;
		updateViewAssets();
	}
	
	void updateViewAssets(){
		
		LevelShot.spriteId = CurrentLevel;
		
		LevelNameView.text = LevelNames[CurrentLevel];
		LevelNameView.Commit();
	}
}
