/*
 * Plays and stops an assigned particle system on request, and both calls do nothing when none is
 * assigned.
 */
using UnityEngine;
using UMU;

public class RecordAnimation : MonoBehaviour
{

    public ParticleSystem recordAnimation;
    
	private void Awake()
	{
	}

    public void PlayConfettiFx()
    {
        if ( recordAnimation != null )
        {
            recordAnimation.Play();
        }
    }

    public void StopConfettiFx()
    {
        if ( recordAnimation != null )
        {
            recordAnimation.Stop();
        }
    }
}
