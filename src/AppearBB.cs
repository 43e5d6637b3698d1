/*
 * Activates up to three assigned objects when PopBB is called and skips any slot left unassigned.
 */
using UnityEngine;

public class AppearBB : MonoBehaviour {

	public GameObject BB1;
    public GameObject BB2;
    public GameObject BB3;

    public void PopBB()
	{
        if (BB1 != null)
        {
            BB1.SetActive(true);
        }
        if (BB2 != null)
        {
            BB2.SetActive(true);
        }
        if (BB3 != null)
        {
            BB3.SetActive(true);
        }

    }
}
