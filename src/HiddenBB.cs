/*
 * Deactivates up to three assigned objects and skips unassigned ones, reversing what AppearBB
 * does.
 */
using UnityEngine;

public class HiddenBB : MonoBehaviour {


    public GameObject BB1;
    public GameObject BB2;
    public GameObject BB3;


    public void DepopBB()
    {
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

    }
}
