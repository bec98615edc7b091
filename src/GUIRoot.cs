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
        int seconds = Mathf.FloorToInt(t);
        // Holds tenths of a second. For t = 75.37: seconds is 75, this is 3, s is 15 and m is 1,
        // giving the text "1:15.3".
        int miliseconds = Mathf.FloorToInt((t - seconds) * 10);

        int s = seconds % 60;
        int m = Mathf.FloorToInt(seconds / 60);
        return string.Format("{0:0}:{1:00}.{2:0}", m, s, miliseconds);
    }

}
