using System.Collections.Generic;
using System.Linq;

namespace System
{
	/// <summary>
	/// 数组扩展方法系列
	/// </summary>
	public static class ArrayExtensions
	{
		/// <summary>
		/// 将数组中的成员按 concatString 连接为一个字符串
		/// </summary>
		public static string ConcatToString<T>(this T[] array, string concatString)
		{
			return string.Join(concatString, array);
		}

		/// <summary>
		/// 取从 start 开始的 count 个成员；count 为 -1 时取到末尾
		/// </summary>
		public static T[] GetRange<T>(this T[] array, int start, int count)
		{
			if (count == -1)
				count = array.Length - start;
			T[] range = new T[count];
			Array.Copy(array, start, range, 0, count);
			return range;
		}

		/// <summary>
		/// 取前 count 个成员；shuffle 为 true 时先打乱顺序（不改变原数组），即随机选取 count 个
		/// </summary>
		public static T[] GetFrontInSelect<T>(this T[] array, int count, bool shuffle)
		{
			T[] copy = (T[])array.Clone();
			if (shuffle)
			{
				for (int i = copy.Length - 1; i > 0; i--)
				{
					int j = UnityEngine.Random.Range(0, i + 1);
					T temp = copy[i];
					copy[i] = copy[j];
					copy[j] = temp;
				}
			}
			return copy.GetRange(0, count);
		}

		/// <summary>
		/// 排序后比较两组成员是否相同（不计原有顺序）
		/// </summary>
		public static bool OrderEqual<T>(this T[] array, IEnumerable<T> other)
		{
			return array.OrderBy(x => x).SequenceEqual(other.OrderBy(x => x));
		}
	}
}
