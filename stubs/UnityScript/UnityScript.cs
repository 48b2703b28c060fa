// Working replacement for the Boo / UnityScript runtime (not their code): the UnityScript builtins and
// the dynamic call that starts a returned coroutine, as scripts converted from UnityScript use them.
using System;
using System.Collections;
using System.Globalization;
using Boo.Lang.Runtime;
using UnityEngine;

namespace UnityScript.Lang
{
	public static class UnityBuiltins
	{
		public static int parseInt(double value)
		{
			return (int)value;
		}

		public static int parseInt(string value)
		{
			return int.Parse(value, CultureInfo.InvariantCulture);
		}

		public static int parseInt(int value)
		{
			return value;
		}
	}

	public static class UnityRuntimeServices
	{
		// Calls the method (any visibility); an IEnumerator it returns is started as a coroutine
		// when the target is a scriptBaseType (a MonoBehaviour).
		public static object Invoke(object target, string name, object[] args, Type scriptBaseType)
		{
			object result = RuntimeServices.Invoke(target, name, args);
			IEnumerator routine = result as IEnumerator;
			if (routine != null && scriptBaseType.IsInstanceOfType(target))
				return ((MonoBehaviour)target).StartCoroutine(routine);
			return result;
		}
	}
}
