/*
 * Declares a MonoBehaviour with no members, so adding it to an object adds no behaviour.
 */
using UnityEngine;

public class SkinSwaping : MonoBehaviour
{
    
}
