/*
 * Declares an empty MonoBehaviour class with no fields or methods.
 */
using UnityEngine;

public class Utils : MonoBehaviour
{

}
