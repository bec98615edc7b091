/*
 * Holds an alpha-quad renderer, a relative position and an angle that defaults to 25.
 */
using UnityEngine;

public class Menu3DCaneraParams : MonoBehaviour
{

    public MeshRenderer alphaQuad;
    
    public Vector2 relativePos = Vector2.zero;
    public float angle = 25;

}
