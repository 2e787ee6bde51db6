// Stand-in for UnityScript's runtime library, which no package serves: its untyped Array and the
// number parsing that GameController uses.
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array
	{
		private readonly List<object> items = new List<object>();

		public int length { get { return items.Count; } }
		public object this[int index] { get { return items[index]; } set { items[index] = value; } }
		public void Add(object item) { items.Add(item); }
		public void RemoveAt(int index) { items.RemoveAt(index); }
		public void Clear() { items.Clear(); }
	}

	public static class UnityBuiltins
	{
		public static float parseFloat(string s) { return float.Parse(s); }
		public static int parseInt(string s) { return int.Parse(s); }
	}
}
