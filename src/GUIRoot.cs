/*
 * Scene-wide access point added to the GUI root in race scenes: it registers itself as Instance,
 * finds the race camera on first use and formats race times.
 */
using UnityEngine;

[System.Serializable]
public class GUIRoot : MonoBehaviour {

	public static GUIRoot Instance;

	private Camera gameCamera;
	public Camera GameCamera {
		get {
			if (gameCamera == null) {
				// Found on first use and then reused.
				gameCamera = FindObjectOfType <TVCamera> ().GetComponent<Camera>();
			}
			return gameCamera;
		}
	}

	void Awake()	{
		Instance = this;
	}

	public void  OnDestroy()	{
		if( Instance == this )	{
			Instance = null;
		}

	}

    public static string FormatTime_2M_2S_1m(float t)
    {
        int totalSeconds = Mathf.FloorToInt(t);
        // For t = 75.37: totalSeconds is 75, tenths is 3, seconds is 15 and minutes is 1,
        // giving the text "1:15.3".
        int tenths = Mathf.FloorToInt((t - totalSeconds) * 10);

        int seconds = totalSeconds % 60;
        int minutes = Mathf.FloorToInt(totalSeconds / 60);
        return string.Format("{0:0}:{1:00}.{2:0}", minutes, seconds, tenths);
    }

}
