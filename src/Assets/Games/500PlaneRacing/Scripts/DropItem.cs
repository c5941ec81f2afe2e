/*
 * Empty MonoBehaviour base that the drop-item behaviours derive from.
 */
using UnityEngine;


public class DropItem : MonoBehaviour {
    
}
