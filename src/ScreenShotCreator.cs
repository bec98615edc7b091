/*
 * Takes the screenshots for sharing: a scene singleton that registers itself in Awake or is found
 * on first access. ShareScreenShot (the results' share button's onClick) captures the screen,
 * waits until the capture is written, hands it to the Android native share and then hides the
 * share button through TwitterShareButtonDisable.SuccessShare, since the share intent reports no
 * result of its own.
 */
using System.Collections;
using System.IO;
using UnityEngine;

public class ScreenShotCreator : MonoBehaviour
{
    private const string fileName = "screenshot.png";

    private static ScreenShotCreator instance;

    public static ScreenShotCreator Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<ScreenShotCreator>();
            }
            return instance;
        }
        set
        {
            instance = value;
        }
    }

    private void Awake()
    {
        instance = this;
    }

    public void ShareScreenShot()
    {
        SoundManager.PlayButtonTapSound();
        StartCoroutine(CaptureAndShare());
    }

    private IEnumerator CaptureAndShare()
    {
        // On a device the capture goes to the persistent data path and is written after this
        // frame; an older one is removed first so that it is not shared instead.
        string path = Path.Combine(Application.persistentDataPath, fileName);
        File.Delete(path);
        Application.CaptureScreenshot(fileName);
        while (!File.Exists(path))
        {
            yield return null;
        }
        EtceteraAndroid.shareImageWithNativeShareIntent(path, Localization.Get("ResultsPanel.FinishWidget.Share Button Label"));
        TwitterShareButtonDisable.Instance.SuccessShare();
    }
}
