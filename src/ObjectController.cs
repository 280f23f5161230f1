/*
 * Base controller whose virtual upgrade queries default to false and zero.
 */
using UnityEngine;
using Cyvatix.Core;

public class ObjectController : RootObject
{
	public virtual bool CanBeUpgrade(string keyUpgrade)
	{
		return false;
	}

	public virtual int GetSumUpgrade()
	{
		return 0;
	}
}
