/*
 * Empty marker component; InitialSetting skips any object that carries it.
 */
using UnityEngine;

public class NoInitialSetting : MonoBehaviour {
}
