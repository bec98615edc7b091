/*
 * A scene singleton whose SuccessShare hides its own GameObject, so the share button disappears
 * once a share succeeds; Instance searches the scene until Awake has run.
 */
using UnityEngine;

public class TwitterShareButtonDisable : MonoBehaviour {
    private static TwitterShareButtonDisable instance; // Uses Singleton Pattern

    public static TwitterShareButtonDisable Instance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.FindObjectOfType<TwitterShareButtonDisable>();
            }

            return instance;
        }
        set
        {
            instance = value;
        }
    }

    public void Awake()
    {
        instance = this;
    }


    public void SuccessShare(){
        this.gameObject.SetActive(false);
    }
}
