/*
 * Keeps Android immersive mode on for the whole session. The object survives scene loads and
 * reapplies the mode at start, on focus and pause changes, and every two seconds in non-debug
 * builds.
 */
using UnityEngine;
using System.Collections;

public class SplashInitializer : MonoBehaviour {
    
    // Use this for initialization
    public void Start () {
		HideNavigationBar();
        if (!Debug.isDebugBuild){
            // The loop never ends, so the mode is restored if the system bars reappear.
            StartCoroutine(PeriodiclyHideNavigationBar(2.0f));
        }
        DontDestroyOnLoad(gameObject);
    }
    
    IEnumerator PeriodiclyHideNavigationBar(float period)
    {
        while (true)
        {
            yield return new WaitForSeconds(period);
            HideNavigationBar();
        }
    }
    
    public void OnApplicationFocus(bool hasFocus) {
		HideNavigationBar();
	}

	public void OnApplicationPause(bool pause) {
		// Also called OnEnable when starting
        HideNavigationBar();
	}
    
    private void HideNavigationBar(){
        EtceteraAndroid.enableImmersiveMode(true);
    }

}
