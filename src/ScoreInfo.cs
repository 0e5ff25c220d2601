using UnityEngine;
using System;

[Serializable()]
public class ScoreInfo
{
	public string	id;				// id
	public string	name;				// 닉네임
	public int		score;				// 점수
}
