/*
 * Exposes the size of the in-game widget through a scene singleton that registers itself in Awake
 * or is found on first access.
 */
using UnityEngine;

public class InGameComponents : MonoBehaviour
{
    public UIWidget ingameWidget;
    
    [HideInInspector]
    public float ingameWith { get { return ingameWidget.width; } }
    
    [HideInInspector]
    public float ingameHeight { get { return ingameWidget.height; } }

    private static InGameComponents instance;

    public static InGameComponents Instance
    {
        get
        {
            if ( instance == null )
            {
                instance = FindObjectOfType<InGameComponents>();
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

	/// <summary>
	/// Registers again only when nothing is registered, for instance after the Instance setter was
	/// given null.
	/// </summary>
	private void Start()	{
        if (instance == null)
        {
            instance = this;
        }
	}
}
