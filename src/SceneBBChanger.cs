/*
 * Casts a UI-supplied int to the main camera's fire type.
 */
using UnityEngine;

public class SceneBBChanger : MonoBehaviour
{
	public void	BBFireChange(int type)
	{
		Camera.main.GetComponent<MainGameCamera>().setTypeOfBB((MainGameCamera.TypeOfBBFire)type);
	}
}
