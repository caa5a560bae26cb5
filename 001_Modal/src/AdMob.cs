/*
 * An empty MonoBehaviour with no fields or methods of its own.
 */
using UnityEngine;
using UniLinq;

public class AdMob : MonoBehaviour
{

}
