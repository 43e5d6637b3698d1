/*
 * A component with no members; attaching it lets an object be found by its component type.
 */
using UnityEngine;

public class LoadingBuildCheck : MonoBehaviour {


}
