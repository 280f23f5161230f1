using System;
using UnityEngine;
using Cyvatix.Tools;

namespace Cyvatix.Profiles
{
	/// <summary>
	/// Атрибут поля, задающий шифр для его значения.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public abstract class CryptAttribute : System.Attribute
	{
	    public abstract ICrypt Crypt { get; }
	}
}
