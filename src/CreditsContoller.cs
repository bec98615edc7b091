/*
 * Opens and closes the credits (credits: the credits widget under the Credits panel, which carries
 * this component); activeSelf tells whether they are open.
 */
using UnityEngine;

public class CreditsContoller : MonoBehaviour
{
	public GameObject credits;

	public bool activeSelf
	{
		get
		{
			return credits.activeSelf;
		}
	}

	public void SetActive(bool active)
	{
		credits.SetActive(active);
	}
}
