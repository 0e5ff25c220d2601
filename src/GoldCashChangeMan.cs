/*
 * Shows a signed gold change by writing the value into a template label object and then cloning
 * that object. Each call spawns a new copy carrying the text set just before it. The cash method
 * works the same way on its own template.
 */
using UnityEngine;

public class GoldCashChangeMan : MonoBehaviour 
{
	public GameObject	m_goLabelChangeProcessGold;
	public GameObject	m_goLabelChangeProcessCash;
	
	public void PlayGoldChangeProcess(int value)
	{
		string	temp_str;
		
		// Only positive values get an explicit plus sign: 5 gives "+5", 0 gives "0", and -3 keeps
		// its own minus as "-3".
		if(value > 0)
			temp_str = "+" + value.ToString();
		else
			temp_str = value.ToString ();
		
		m_goLabelChangeProcessGold.GetComponent<UILabel>().text = temp_str;
		
		// The source object keeps the last text written to it, because the label is changed on the
		// template before Instantiate copies it.
		Instantiate(m_goLabelChangeProcessGold);
	}
	
	public void PlayCashChangeProcess(int value)
	{
		string	temp_str;
		
		if(value > 0)
			temp_str = "+" + value.ToString();
		else
			temp_str = value.ToString ();
		
		m_goLabelChangeProcessCash.GetComponent<UILabel>().text = temp_str;
		
		Instantiate(m_goLabelChangeProcessCash);
	}
}
