/*
 * Carries only a flag for editor checks and has no runtime behaviour.
 */
using UnityEngine;

public class BBCollider : MonoBehaviour {

    public bool CheckMyColliderInEditor = true;
}
