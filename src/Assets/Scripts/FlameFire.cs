/*
 * Empty component class with no fields or behavior.
 */
using UnityEngine;

public class FlameFire : MonoBehaviour
{
}
