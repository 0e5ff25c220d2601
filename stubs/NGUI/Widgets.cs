// Stand-in for the NGUI widgets the scripts use: labels, sprites, sliders, panels, scroll views and
// click sounds keep their state only; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text = "";
	public FontStyle fontStyle = FontStyle.Normal;
}

public class UISprite : UIWidget
{
	public string spriteName = "";
	public float fillAmount = 1f;

	public void MakePixelPerfect()
	{
	}
}

public class UISlider : MonoBehaviour
{
	public float value;
}

public class UIPanel : MonoBehaviour
{
}

public class UIScrollView : MonoBehaviour
{
}

public class UIPlaySound : MonoBehaviour
{
	public AudioClip audioClip;
	public float volume = 1f;
}
