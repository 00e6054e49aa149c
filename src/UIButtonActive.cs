/*
 * Shows or hides a given GameObject, through public methods taking the target as argument.
 */
using UnityEngine;

public class UIButtonActive : MonoBehaviour {

	public void Active(GameObject button)
	{
		button.SetActive(true);
	}

	public void InActive(GameObject button)
	{
		button.SetActive(false);
	}
}
