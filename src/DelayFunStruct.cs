/*
 * Pairs a callback with its delay; the constructor leaves Key null.
 */
using UnityEngine;

public class DelayFunStruct
{
	public float DelayTime;
	public System.Action Fun;
	public string Key;
	public DelayFunStruct(float dt,System.Action callfun)
	{
		this.Fun = callfun;
		this.DelayTime = dt;
	}
}
