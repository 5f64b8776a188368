/*
 * Declares an empty MonoBehaviour component with no fields or behaviour.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdBanner_iOS : MonoBehaviour {}
