/*
 * Deactivates the cannon and up to six extra objects, skipping unassigned ones; despite the name,
 * PopCannonAndBB here hides them rather than showing them.
 */
using UnityEngine;

public class HiddenCannon : MonoBehaviour {

	public GameObject cannon;

    public GameObject BB1;
    public GameObject BB2;
    public GameObject BB3;

    public GameObject BB4;
    public GameObject BB5;
    public GameObject BB6;

    public void PopCannonAndBB()
	{
		// cannon must be assigned, because it is hidden before any of the optional objects are
		// checked.
		cannon.SetActive(false);
        if (BB1 != null)
        {
            BB1.SetActive(false);
        }
        if (BB2 != null)
        {
            BB2.SetActive(false);
        }
        if (BB3 != null)
        {
            BB3.SetActive(false);
        }

        if (BB4 != null)
        {
            BB4.SetActive(false);
        }
        if (BB5 != null)
        {
            BB5.SetActive(false);
        }
        if (BB6 != null)
        {
            BB6.SetActive(false);
        }

    }
}
