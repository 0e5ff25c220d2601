// Stand-in for the iTween library: ValueTo adds a tween to the object that moves a value from
// "from" to "to" over "time" seconds, linearly, sending "onupdate" with the value each frame and
// "oncomplete" at the end through SendMessage.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	private float m_fFrom;
	private float m_fTo;
	private float m_fTime;
	private float m_fElapsed;
	private string m_strOnUpdate;
	private string m_strOnComplete;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.m_fFrom = (float)args["from"];
		tween.m_fTo = (float)args["to"];
		tween.m_fTime = (float)args["time"];
		tween.m_strOnUpdate = args["onupdate"] as string;
		tween.m_strOnComplete = args["oncomplete"] as string;
	}

	internal override void Tick(float fDeltaTime)
	{
		if (m_bDestroyed)
			return;
		m_fElapsed += fDeltaTime;
		float fRatio = m_fTime > 0f ? Mathf.Min(1f, m_fElapsed / m_fTime) : 1f;
		if (m_strOnUpdate != null)
			gameObject.SendMessage(m_strOnUpdate, m_fFrom + (m_fTo - m_fFrom) * fRatio, SendMessageOptions.DontRequireReceiver);
		if (fRatio >= 1f)
		{
			Destroy(this);
			if (m_strOnComplete != null)
				gameObject.SendMessage(m_strOnComplete, SendMessageOptions.DontRequireReceiver);
		}
	}
}
