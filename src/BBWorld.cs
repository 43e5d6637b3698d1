/*
 * Empty marker; BBCage finds it and reparents freed bodies under it.
 */
using UnityEngine;

public class BBWorld : MonoBehaviour 
{
}
