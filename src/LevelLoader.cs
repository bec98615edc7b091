/*
 * Loads a scene by build index, either directly or through loading scene 2. For the loading path
 * it creates a persistent object carrying this component and the target index, which LoadingScreen
 * later reads and destroys.
 */
using UnityEngine;

public class LevelLoader : MonoBehaviour
{
	public const int MainMenu = 1;
	private const int LoadingLevel = 2;
	public const int Game = 3;
    public const int GameNight = 5;
	
	public int levelToLoad;
	
	public static void LoadLevel(int levelToLoad, bool withLoadingScreen = true)
	{
		if (withLoadingScreen)
		{
            // The object survives the scene change so the loading scene can find the target index.
            GameObject go = new GameObject("Level Loader " + levelToLoad, new System.Type[] { typeof(LevelLoader) });
			DontDestroyOnLoad(go);
			
			LevelLoader levelLoader = go.GetComponent<LevelLoader>();
			levelLoader.LoadLevelWithLoadingScreen(levelToLoad);
		}
		else
		{
			Application.LoadLevel(levelToLoad);
		}
	}
	
	private void LoadLevelWithLoadingScreen(int levelToLoad)
	{
		this.levelToLoad = levelToLoad;
		
		Application.LoadLevel(LoadingLevel);
	}
}
