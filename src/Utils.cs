/*
 * Transform extension methods that shift or place an object in local space, plus an instantiate
 * helper. Instant spawns the copy at v3 in world space. When a parent is given, it then reparents
 * the copy, resets its scale to one and reuses v3 as its local position.
 */
using UnityEngine;

public static class Utils
{

	public static void TranslateX(this Transform trans, float x)
	{
		trans.localPosition += new Vector3(x, 0, 0);
	}

	public static void TranslateY(this Transform trans, float y)
	{
		trans.localPosition += new Vector3(0, y, 0);
	}

	public static void TranslateXY(this Transform trans, float x, float y)
	{
		trans.localPosition += new Vector3(x, y, 0);
	}

	public static void PositionXYZ(this Transform trans, float x, float y, float z)
	{
		trans.localPosition = new Vector3(x, y, z);
	}

	public static GameObject Instant(GameObject objOriginal, Vector3 v3, Transform trfParent)
	{
		GameObject go = Object.Instantiate(objOriginal, v3, Quaternion.identity) as GameObject;

		if (trfParent != null)
		{
			go.transform.parent = trfParent;
			go.transform.localScale = new Vector3(1, 1, 1);
			// Set after parenting, so v3 is measured from the parent rather than from the world
			// origin.
			go.transform.localPosition = v3;
		}

		return go;
	}
}
