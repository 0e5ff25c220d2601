/*
 * Plain data holder pairing a GameObject with a byte code and a float that defaults to 2000.
 */
using UnityEngine;

public class AttractedObj
{
    public GameObject obj;
    public byte nObjCode;
    public float fVel = 2000;
}
