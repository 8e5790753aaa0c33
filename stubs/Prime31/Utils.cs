// Plain stand-in for the Prime31 helpers: logObject prints an object, or each item of a list.
using System.Collections;
using UnityEngine;

namespace Prime31
{
	public static class Utils
	{
		public static void logObject(object obj)
		{
			IEnumerable items = obj as IEnumerable;
			if (items == null || obj is string) { Debug.Log(obj); return; }
			int count = 0;
			foreach (object item in items) { Debug.Log(item); count++; }
			if (count == 0) Debug.Log("(empty)");
		}
	}
}
