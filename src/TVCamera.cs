/*
 * Marks the race camera, which GUIRoot.GameCamera finds by this component.
 */
using UnityEngine;

public class TVCamera : MonoBehaviour
{
}
