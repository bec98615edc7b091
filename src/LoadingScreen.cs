/*
 * Acts as the loading scene. It waits two frames, takes the target index from any LevelLoader
 * object and destroys that object, then sets the static singleton references to null so the next
 * scene's objects register fresh. After one more frame it frees unused memory and assets and loads
 * the target. Without a LevelLoader, the levelToLoad set on this component is used.
 */
using System;
using System.Collections;
using UnityEngine;

public class LoadingScreen : MonoBehaviour
{
	public int levelToLoad;
	
	public IEnumerator Start()
	{
		yield return null;
		yield return null;
		
		CollectLevelLoaderObject();
		
		CleanUpSingletons();
		
		yield return null;
		
		// Collects before and after unloading, so assets that only dropped references held become
		// unloadable and their leftovers are freed.
		GC.Collect();
		yield return Resources.UnloadUnusedAssets();
		GC.Collect();
		
		Application.LoadLevel(this.levelToLoad);
	}
	
	private void CollectLevelLoaderObject()
	{
		LevelLoader levelLoader = UnityEngine.Object.FindObjectOfType<LevelLoader>();
		
		if (!object.ReferenceEquals(levelLoader, null))
		{
			levelToLoad = levelLoader.levelToLoad;
			
			Destroy(levelLoader.gameObject);
		}
	}
	
	private void CleanUpSingletons()
	{
		CarClasses.Instance = null;
		MainMenuComponents.Instance = null;
		RaceNumbers.Instance = null;
		Missions.Instance = null;
		Shop.Instance = null;
		Profile._Instance = null;
		SoundManager.Instance = null;
		ScreenShotCreator.Instance = null;
		MessagePanelController.Instance = null;
		GameComponents.Instance = null;
		InGameComponents.Instance = null;
		GameMode.Instance = null;
		RoadGenerator.Instance = null;
		IngameGUI.Instance = null;
		SpawnManager.Instance = null;
		FinishedGUI.instance = null;
		FuelSignArrowsController.Instance = null;	
		GUIRoot.Instance = null;
		MissionDoneContainerLevelUpAnimation.Instance = null;
	}
}
