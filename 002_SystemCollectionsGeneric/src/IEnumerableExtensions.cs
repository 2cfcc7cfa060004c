using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

namespace System.Collections.Generic
{
	/// <summary>
	/// IEnumerable扩展方法系列
	/// </summary>
	public static class IEnumerableExtensions
	{
		#region [ IsNotNullOrEmpty ] 
		/// <summary>
		/// 判断集合是否不为null且成员数大于0
		/// </summary>
		/// <typeparam name="TSource">集合成员类型</typeparam>
		/// <param name="source">集合本身</param>
		public static bool IsNotNullOrEmpty<TSource>(this IEnumerable<TSource> source)
		{
			if (source == null)
				return false;

			// For a sequence that is not a collection, Count walks every item just to compare with
			// zero, and runs any lazy query behind it.
			return System.Linq.Enumerable.Count(source) > 0;
		}
		#endregion [ IsNotNullOrEmpty ] 

		#region [ IsNullOrEmpty ] 
		/// <summary>
		/// 判断集合是否为null或成员数为0
		/// </summary>
		/// <typeparam name="TSource">集合成员类型</typeparam>
		/// <param name="source">集合本身</param>
		public static bool IsNullOrEmpty<TSource>(this IEnumerable<TSource> source)
		{
			// The null test comes first and short-circuits, so Count never receives null.
			return source == null || System.Linq.Enumerable.Count(source) == 0;
		}
		#endregion [ IsNullOrEmpty ] 

		#region [ Contains ] 
		/// <summary>
		/// 指定集合中所有成员是否包含在本集合中
		/// </summary>
		/// <typeparam name="TSource">集合中的成员类型</typeparam>
		/// <param name="source">集合本身</param>
		/// <param name="elements">要检查的成员集合</param>
		/// <returns>如果所有成员都包含在指定集合中，则为 true；否则为 false。</returns>
		public static bool Contains<TSource>(this IEnumerable<TSource> source, IEnumerable<TSource> elements)
		{
			// Requires a non-null source and a non-null elements.
			Check(source, elements);

			// Each element rescans source with LINQ's Contains and the default equality. An empty
			// elements returns true, and duplicates in elements are each checked again.
			foreach (TSource element in elements)
				if (!source.Contains(element))
					return false;

			return true;
		}

		/// <summary>
		/// 指定集合中所有成员是否包含在本集合中
		/// </summary>
		/// <typeparam name="TSource">集合中的成员类型</typeparam>
		/// <param name="source">集合本身</param>
		/// <param name="elements">要检查的成员集合</param>
		/// <param name="comparer">用于对值进行比较的相等比较器</param>
		/// <returns>如果所有成员都包含在指定集合中，则为 true；否则为 false。</returns>
		public static bool Contains<TSource>(this IEnumerable<TSource> source, IEnumerable<TSource> elements, IEqualityComparer<TSource> comparer)
		{
			Check(source, elements, comparer);

			foreach (TSource element in elements)
				if (!source.Contains(element, comparer))
					return false;

			return true;
		}

		/// <summary>
		/// 指定集合中是否有成员根据其 selector 函数等于 value
		/// </summary>
		/// <typeparam name="TSource">集合中的成员类型</typeparam>
		/// <typeparam name="TResult">成员值类型</typeparam>
		/// <param name="source">集合本身</param>
		/// <param name="value">要检索的成员的从 selector 函数返回的值</param>
		/// <param name="selector">转换每个成员值的函数</param>
		/// <returns>如果集合中有成员根据其 selector 函数等于 value ，则为 true；否则为 false。</returns>
		public static bool Contains<TSource, TResult>(this IEnumerable<TSource> source, TResult value, Func<TSource, TResult> selector)
		{
			// A null value is rejected here, so a search for null always throws. For a value-type
			// TResult the null test never fires.
			Check(source, value, selector);

			foreach (TSource element in source)
				if (EqualityComparer<TResult>.Default.Equals(selector(element), value))
					return true;

			return false;
		}

		/// <summary>
		/// 指定集合中所有成员是否包含在本集合中
		/// </summary>
		/// <typeparam name="TKey">成员键类型</typeparam>
		/// <typeparam name="TValue">成员值类型</typeparam>
		/// <param name="source">集合本身</param>
		/// <param name="sub">要检查的成员集合</param>
		/// <returns>如果所有成员都包含在指定集合中，则为 true；否则为 false。</returns>
		public static bool Contains<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> source, IEnumerable<KeyValuePair<TKey, TValue>> sub)
		{
			// The explicit type argument routes this call to the element-wise Contains above. Each
			// pair, key and value together, must appear in source.
			return Contains<KeyValuePair<TKey, TValue>>(source, sub);
		}

		/// <summary>
		/// 本集合中是否有成员的Key等于指定的Key
		/// </summary>
		/// <typeparam name="TKey">成员键类型</typeparam>
		/// <typeparam name="TValue">成员值类型</typeparam>
		/// <param name="source">集合本身</param>
		/// <param name="key">要检索的Key</param>
		/// <returns>如果集合中有成员的Key等于Key，则为 true；否则为 false。</returns>
		public static bool ContainsKey<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> source, TKey key)
		{
			Check(source);

			// Scans every pair in order, even when source is a dictionary, so the cost is linear.
			// The first equal key returns true.
			foreach (KeyValuePair<TKey, TValue> element in source)
				if (element.Key.Equals(key))
					return true;

			return false;
		}

		/// <summary>
		/// 本集合中是否有成员的Value等于指定的Value
		/// </summary>
		/// <typeparam name="TKey">成员键类型</typeparam>
		/// <typeparam name="TValue">成员值类型</typeparam>
		/// <param name="source">集合本身</param>
		/// <param name="value">要检索的Value</param>
		/// <returns>如果集合中有成员的Value等于Value，则为 true；否则为 false。</returns>
		public static bool ContainsValue<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> source, TValue value)
		{
			Check(source);

			foreach (KeyValuePair<TKey, TValue> element in source)
				if (EqualityComparer<TValue>.Default.Equals(element.Value, value))
					return true;

			return false;
		}
		#endregion [ Contains ] 

		#region [ ForEach ] 
		/// <summary>
		/// 对集合中的每个成员执行指定操作。
		/// </summary>
		/// <typeparam name="TSource">集合成员类型</typeparam>
		/// <param name="source">集合本身</param>
		/// <param name="action">对集合中的每个成员执行的 操作 委托</param>
		public static void ForEach<TSource>(this IEnumerable<TSource> source, Action<TSource> action)
		{
			Check(source, action, "action");

			// The source is copied to an array before any action runs. The action may therefore
			// change the underlying collection without disturbing the iteration, but the whole
			// source is enumerated first, even a long or endless one.
			TSource[] arr = System.Linq.Enumerable.ToArray(source);
			for (int i = 0; i < arr.Length; i++)
				action.InvokeGracefully(arr[i]);
		}

		/// <summary>
		/// 对集合中符合指定表达式的每个成员执行指定操作。
		/// </summary>
		/// <typeparam name="TSource">集合成员类型</typeparam>
		/// <param name="source">集合本身</param>
		/// <param name="match">用于筛选数组中的成员子集</param>
		/// <param name="action">对集合中的每个成员执行的 操作 委托</param>
		public static void ForEach<TSource>(this IEnumerable<TSource> source, Predicate<TSource> match, Action<TSource> action)
		{
			Check(source, match, "match", action, "action");

			// Filtering is done on the snapshot too. match and action are both checked for null
			// before anything is enumerated.
			TSource[] arr = System.Linq.Enumerable.ToArray(source);
			for (int i = 0; i < arr.Length; i++)
				if (match(arr[i]))
					action.InvokeGracefully(arr[i]);
		}

		/// <summary>
		/// 对集合中的每个成员执行指定操作。
		/// </summary>
		/// <typeparam name="TKey">成员键类型</typeparam>
		/// <typeparam name="TValue">成员值类型</typeparam>
		/// <param name="source">集合本身</param>
		/// <param name="action">对集合中的每个成员执行的 操作 委托</param>
		public static void ForEach<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> source, Action<KeyValuePair<TKey, TValue>> action)
		{
			ForEach<KeyValuePair<TKey, TValue>>(source, action);
		}

		/// <summary>
		/// 对集合中符合指定表达式的每个成员执行指定操作。
		/// </summary>
		/// <typeparam name="TKey">成员键类型</typeparam>
		/// <typeparam name="TValue">成员值类型</typeparam>
		/// <param name="source">集合本身</param>
		/// <param name="match">用于筛选数组中的成员子集</param>
		/// <param name="action">对集合中的每个成员执行的 操作 委托</param>
		public static void ForEach<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> source, Predicate<KeyValuePair<TKey, TValue>> match, Action<KeyValuePair<TKey, TValue>> action)
		{
			ForEach<KeyValuePair<TKey, TValue>>(source, match, action);
		}
		#endregion [ ForEach ] 

		#region [ Find ] 
		/// <summary>
		/// 在集合中搜索并返回符合指定条件的第一个成员。
		/// </summary>
		/// <typeparam name="TSource">集合成员类型</typeparam>
		/// <param name="source">集合本身</param>
		/// <param name="match">用于定义要搜索的成员的条件</param>
		/// <returns>如果找到 match 指定的集合的第一个成员，则为该集合的第一个成员，否则为类型 TSource 的默认值。</returns>
		public static TSource Find<TSource>(this IEnumerable<TSource> source, Predicate<TSource> match)
		{
			Check(source, match, "match");

			// When nothing matches, the default of TSource is returned. For value types this
			// cannot be told apart from a matching default item; for example, an int sequence with
			// no match returns 0.
			foreach (TSource result in source)
				if (match(result))
					return result;

			return default(TSource);
		}

		/// <summary>
		/// 在集合中搜索并返回符合指定条件的第一个成员。
		/// </summary>
		/// <typeparam name="TKey">成员键类型</typeparam>
		/// <typeparam name="TValue">成员值类型</typeparam>
		/// <param name="source">集合本身</param>
		/// <param name="match">用于定义要搜索的成员的条件</param>
		/// <returns>如果找到 match 指定的集合的第一个成员，则为该集合的第一个成员，否则为类型 TSource 的默认值。</returns>
		public static KeyValuePair<TKey, TValue> Find<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> source, Predicate<KeyValuePair<TKey, TValue>> match)
		{
			return Find<KeyValuePair<TKey, TValue>>(source, match);
		}

		/// <summary>
		/// 在集合中搜索指定条件第一个成员的索引
		/// </summary>
		/// <typeparam name="TSource">集合成员类型</typeparam>
		/// <param name="source">集合本身</param>
		/// <param name="match">用于定义要搜索的成员的条件</param>
		/// <returns>指定集合中与指定谓词定义的条件匹配的第一个成员的从零开始的索引（如果找到）；否则返回 -1</returns>
		public static int FindIndex<TSource>(this IEnumerable<TSource> source, Predicate<TSource> match)
		{
			Check(source, match, "match");

			// The index counts items in enumeration order from zero. -1 means no item matched,
			// including on an empty source.
			int index = 0;
			foreach (TSource result in source)
			{
				if (match(result))
					return index;
				else
					index++;
			}

			return -1;
		}

		/// <summary>
		/// 在集合中搜索指定条件第一个成员的索引
		/// </summary>
		/// <typeparam name="TKey">成员键类型</typeparam>
		/// <typeparam name="TValue">成员值类型</typeparam>
		/// <param name="source">集合本身</param>
		/// <param name="match">用于定义要搜索的成员的条件</param>
		/// <returns>指定集合中与指定谓词定义的条件匹配的第一个成员的从零开始的索引（如果找到）；否则返回 -1</returns>
		public static int FindIndex<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> source, Predicate<KeyValuePair<TKey, TValue>> match)
		{
			return FindIndex<KeyValuePair<TKey, TValue>>(source, match);
		}

		/// <summary>
		/// 在集合中搜索第一个Key符合指定表达式的成员
		/// </summary>
		/// <typeparam name="TKey">成员键类型</typeparam>
		/// <typeparam name="TValue">成员值类型</typeparam>
		/// <param name="source">集合本身</param>
		/// <param name="match">用于定义要搜索的成员的条件</param>
		/// <returns>指定集合中与指定谓词定义的条件匹配的第一个成员的Key（如果找到）；否则返回 TKey 的默认值</returns>
		public static TKey FindKey<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> source, Predicate<TKey> match)
		{
			// Returns the first matching key, or the default of TKey when none matches, so a found
			// default key looks like no match.
			Check(source, match, "match");

			foreach (KeyValuePair<TKey, TValue> result in source)
				if (match(result.Key))
					return result.Key;

			return default(TKey);
		}

		/// <summary>
		/// 在集合中搜索第一个Value符合指定表达式的成员
		/// </summary>
		/// <typeparam name="TKey">成员键类型</typeparam>
		/// <typeparam name="TValue">成员值类型</typeparam>
		/// <param name="source">集合本身</param>
		/// <param name="match">用于定义要搜索的成员的条件</param>
		/// <returns>指定集合中与指定谓词定义的条件匹配的第一个成员的Value（如果找到）；否则返回 TValue 的默认值</returns>
		public static TValue FindValue<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> source, Predicate<TValue> match)
		{
			Check(source, match, "match");

			foreach (KeyValuePair<TKey, TValue> result in source)
				if (match(result.Value))
					return result.Value;

			return default(TValue);
		}

		/// <summary>
		/// 在集合中搜索所有Key符合指定表达式的成员
		/// </summary>
		/// <typeparam name="TKey">成员键类型</typeparam>
		/// <typeparam name="TValue">成员值类型</typeparam>
		/// <param name="source">集合本身</param>
		/// <param name="match">用于定义要搜索的成员的条件</param>
		/// <returns>指定集合中与指定谓词定义的条件匹配的所有成员的Key</returns>
		public static IEnumerable<TKey> FindKeys<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> source, Predicate<TKey> match)
		{
			Check(source, match, "match");
			// The arguments are checked in this non-iterator method so that a null argument throws
			// at the call. Inside the iterator body the check would be deferred until the first
			// MoveNext.
			return FindKeysIterator<TKey, TValue>(source, match);
		}

		private static IEnumerable<TKey> FindKeysIterator<TKey, TValue>(IEnumerable<KeyValuePair<TKey, TValue>> source, Predicate<TKey> match)
		{
			foreach (KeyValuePair<TKey, TValue> result in source)
				if (match(result.Key))
					yield return result.Key;
		}

		/// <summary>
		/// 在集合中搜索所有Value符合指定表达式的成员
		/// </summary>
		/// <typeparam name="TKey">成员键类型</typeparam>
		/// <typeparam name="TValue">成员值类型</typeparam>
		/// <param name="source">集合本身</param>
		/// <param name="match">用于定义要搜索的成员的条件</param>
		/// <returns>指定集合中与指定谓词定义的条件匹配的所有成员的Value</returns>
		public static IEnumerable<TValue> FindValues<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> source, Predicate<TValue> match)
		{
			Check(source, match, "match");
			return FindValuesIterator<TKey, TValue>(source, match);
		}

		private static IEnumerable<TValue> FindValuesIterator<TKey, TValue>(IEnumerable<KeyValuePair<TKey, TValue>> source, Predicate<TValue> match)
		{
			foreach (KeyValuePair<TKey, TValue> result in source)
				if (match(result.Value))
					yield return result.Value;
		}

		/// <summary>
		/// 搜索与指定的谓词所定义的条件匹配的所有成员
		/// </summary>
		/// <typeparam name="TSource">集合成员类型</typeparam>
		/// <param name="source">集合本身</param>
		/// <param name="match">用于定义要搜索的成员的条件</param>
		/// <returns>指定集合中与指定谓词定义的条件匹配的所有成员</returns>
		public static IEnumerable<TSource> FindAll<TSource>(this IEnumerable<TSource> source, Predicate<TSource> match)
		{
			Check(source, match, "match");
			return FindAllIterator<TSource>(source, match);
		}

		/// <summary>
		/// 搜索与指定的谓词所定义的条件匹配的所有成员
		/// </summary>
		/// <typeparam name="TKey">成员键类型</typeparam>
		/// <typeparam name="TSource">成员值类型</typeparam>
		/// <param name="source">集合本身</param>
		/// <param name="match">用于定义要搜索的成员的条件</param>
		/// <returns>指定集合中与指定谓词定义的条件匹配的所有成员</returns>
		public static IEnumerable<KeyValuePair<TKey, TSource>> FindAll<TKey, TSource>(this IEnumerable<KeyValuePair<TKey, TSource>> source, Predicate<KeyValuePair<TKey, TSource>> match)
		{
			Check(source, match, "match");
			return FindAllIterator<KeyValuePair<TKey, TSource>>(source, match);
		}

		private static IEnumerable<TSource> FindAllIterator<TSource>(IEnumerable<TSource> source, Predicate<TSource> match)
		{
			foreach (TSource element in source)
				if (match(element))
					yield return element;
		}
		#endregion [ Find ] 

		#region [ WhereCount ] 
		/// <summary>
		/// 确定集合中有多少满足条件的成员
		/// </summary>
		/// <typeparam name="TSource">集合成员类型</typeparam>
		/// <param name="source">集合本身</param>
		/// <param name="match">用于定义要搜索的成员的条件</param>
		/// <returns>集合map中匹配match谓词的member数量</returns>
		public static int WhereCount<TSource>(this IEnumerable<TSource> source, Predicate<TSource> match)
		{
			// Where takes a Func, so the Predicate is wrapped in a lambda. Every item is
			// enumerated and tested.
			return source.Where(x => match(x)).Count();
		}

		/// <summary>
		/// 根据满足条件的结果集中的成员数量
		/// </summary>
		/// <typeparam name="TKey">成员键类型</typeparam>
		/// <typeparam name="TValue">成员值类型</typeparam>
		/// <param name="source">集合本身</param>
		/// <param name="match">用于定义要搜索的成员的条件</param>
		/// <returns>集合map中匹配match谓词的成员数量</returns>
		public static int WhereCount<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> source, Predicate<KeyValuePair<TKey, TValue>> match)
		{
			// The explicit type argument sends pairs to the single-type WhereCount, so match sees
			// the whole pair.
			return WhereCount<KeyValuePair<TKey, TValue>>(source, match);
		}
		#endregion [ WhereCount ] 

		#region [ AddElement ] 
		/// <summary>
		/// 向表头添加一成员
		/// </summary>
		/// <typeparam name="TSource">集合成员类型</typeparam>
		/// <param name="source">集合本身</param>
		/// <param name="element">要添加到集合的第一个位置的值</param>
		/// <returns>一个新的 System.Collections.Generic.IEnumerable\TSource|</returns>
		public static IEnumerable<TSource> AddFirst<TSource>(this IEnumerable<TSource> source, TSource element)
		{
			Check(source);
			return AddFirstIterator<TSource>(source, element);
		}

		/// <summary>
		/// 向表头添加一成员
		/// </summary>
		/// <typeparam name="TKey">成员键类型</typeparam>
		/// <typeparam name="TValue">成员值类型</typeparam>
		/// <param name="source">集合本身</param>
		/// <param name="element">要添加到集合的第一个位置的值</param>
		/// <returns>一个新的 System.Collections.Generic.IEnumerable\TSource|</returns>
		public static IEnumerable<KeyValuePair<TKey, TValue>> AddFirst<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> source, KeyValuePair<TKey, TValue> element)
		{
			Check(source);
			return AddFirstIterator<KeyValuePair<TKey, TValue>>(source, element);
		}

		private static IEnumerable<TSource> AddFirstIterator<TSource>(IEnumerable<TSource> source, TSource element)
		{
			// The extra item comes before source, which is re-enumerated every time the result is
			// enumerated. A change to source between enumerations shows up in the result.
			yield return element;
			foreach (TSource i in source)
				yield return i;
		}

		/// <summary>
		/// 向表尾添加一成员
		/// </summary>
		/// <typeparam name="TSource">集合成员类型</typeparam>
		/// <param name="source">集合本身</param>
		/// <param name="element">要添加的成员</param>
		/// <returns>一个新的 System.Collections.Generic.IEnumerable\TSource|</returns>
		public static IEnumerable<TSource> AddLast<TSource>(this IEnumerable<TSource> source, TSource element)
		{
			Check(source);
			return AddLastIterator<TSource>(source, element);
		}

		/// <summary>
		/// 向表尾添加一成员
		/// </summary>
		/// <typeparam name="TKey">成员键类型</typeparam>
		/// <typeparam name="TValue">成员值类型</typeparam>
		/// <param name="source">集合本身</param>
		/// <param name="element">要添加的成员</param>
		/// <returns>一个新的 System.Collections.Generic.IEnumerable\TSource|</returns>
		public static IEnumerable<KeyValuePair<TKey, TValue>> AddLast<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> source, KeyValuePair<TKey, TValue> element)
		{
			// Passes through to the single-type AddLast, which does the null check on source.
			return AddLast<KeyValuePair<TKey, TValue>>(source, element);
		}

		private static IEnumerable<TSource> AddLastIterator<TSource>(IEnumerable<TSource> source, TSource element)
		{
			// source is only read when the result is enumerated, and element is always the last
			// item yielded.
			foreach (TSource i in source)
				yield return i;
			yield return element;
		}

		/// <summary>
		/// 连接多成员
		/// </summary>
		/// <typeparam name="TSource">集合成员类型</typeparam>
		/// <param name="source">集合本身</param>
		/// <param name="elements">其成员应追加到原始集合返回的集合中的集合</param>
		/// <returns>一个新的 System.Collections.Generic.IEnumerable\TSource|</returns>
		public static IEnumerable<TSource> AddRange<TSource>(this IEnumerable<TSource> source, IEnumerable<TSource> elements)
		{
			Check(source, elements);
			return AddRangeIterator<TSource>(source, elements);
		}

		/// <summary>
		/// 连接多成员
		/// </summary>
		/// <typeparam name="TKey">成员键类型</typeparam>
		/// <typeparam name="TValue">成员值类型</typeparam>
		/// <param name="source">集合本身</param>
		/// <param name="elements">其成员应追加到原始集合返回的集合中的集合</param>
		/// <returns>一个新的 System.Collections.Generic.IEnumerable\TSource|</returns>
		public static IEnumerable<KeyValuePair<TKey, TValue>> AddRange<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> source, IEnumerable<KeyValuePair<TKey, TValue>> elements)
		{
			Check(source, elements);
			return AddRangeIterator<KeyValuePair<TKey, TValue>>(source, elements);
		}

		private static IEnumerable<TSource> AddRangeIterator<TSource>(IEnumerable<TSource> source, IEnumerable<TSource> elements)
		{
			// All of source comes before all of elements. Neither is copied, so both are read
			// again on each enumeration.
			foreach (TSource i in source)
				yield return i;
			foreach (TSource i in elements)
				yield return i;
		}
		#endregion [ AddElement ] 

		#region [ Alternate ] 
		/// <summary>
		/// 从两个序列的交替成员生成序列。
		/// </summary>
		/// <typeparam name="TSource">集合成员类型</typeparam>
		/// <param name="first">第一个输入序列</param>
		/// <param name="second">第二个输入序列</param>
		/// <returns>一个新的 System.Collections.Generic.IEnumerable\TSource|</returns>
		public static IEnumerable<TSource> Alternate<TSource>(this IEnumerable<TSource> first, IEnumerable<TSource> second)
		{
			return AlternateIterator<TSource>(first, second);
		}

		/// <summary>
		/// 从两个序列的交替成员生成序列。
		/// </summary>
		/// <typeparam name="TKey">成员键类型</typeparam>
		/// <typeparam name="TValue">成员值类型</typeparam>
		/// <param name="first">第一个输入序列</param>
		/// <param name="second">第二个输入序列</param>
		/// <returns>一个新的 System.Collections.Generic.IEnumerable\TSource|</returns>
		public static IEnumerable<KeyValuePair<TKey, TValue>> Alternate<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> first, IEnumerable<KeyValuePair<TKey, TValue>> second)
		{
			return AlternateIterator<KeyValuePair<TKey, TValue>>(first, second);
		}

		/// <summary>
		/// Nothing here runs until the result is first enumerated. A null first or second therefore
		/// fails on enumeration, not when Alternate is called.
		/// </summary>
		private static IEnumerable<TSource> AlternateIterator<TSource>(IEnumerable<TSource> first, IEnumerable<TSource> second)
		{
			// Both enumerators are disposed even if the caller stops enumerating early, because
			// the using blocks run when the iterator is disposed.
			using (IEnumerator<TSource> i = first.GetEnumerator())
			using (IEnumerator<TSource> j = second.GetEnumerator())
			{
				bool hasFirst;
				// The loop pulls one item from each input per pass; the left operand runs first,
				// so once the first input is exhausted the second is not advanced. hasFirst
				// records whether the first input still had an item when the loop stopped.
				// Example: [1,2,3] with [a] yields 1, a, 2, 3; [1] with [a,b,c] yields 1, a, b, c.
				while ((hasFirst = i.MoveNext()) && j.MoveNext())
				{
					yield return i.Current;
					yield return j.Current;
				}

				// If the loop stopped because the second input ran out, the first input has
				// already moved onto an item that was never yielded. It must be yielded here, or
				// it is lost.
				if (hasFirst)
					yield return i.Current;

				// Drains whatever is left of the first input. If the first input was the one that
				// ran out, MoveNext just returns false again.
				while (i.MoveNext())
					yield return i.Current;

				// Drains the second input. When the first input ran out, the second has not been
				// advanced past its last yielded item, so the rest of it comes out here in order.
				while (j.MoveNext())
					yield return j.Current;
			}
		}
		#endregion [ Alternate ] 

		#region [ Remove ] 
		/// <summary>
		/// 返回集合中除指定成员后的集合
		/// </summary>
		/// <typeparam name="TSource">集合成员类型</typeparam>
		/// <param name="source">集合本身</param>
		/// <param name="element">要移除的成员</param>
		/// <returns>一个新的 System.Collections.Generic.IEnumerable\TSource|</returns>
		public static IEnumerable<TSource> Remove<TSource>(this IEnumerable<TSource> source, TSource element)
		{
			return RemoveIterator<TSource>(source, element);
		}

		/// <summary>
		/// 返回集合中除指定成员后的集合
		/// </summary>
		/// <typeparam name="TKey">成员键类型</typeparam>
		/// <typeparam name="TValue">成员值类型</typeparam>
		/// <param name="source">集合本身</param>
		/// <param name="element">要移除的成员</param>
		/// <returns>一个新的 System.Collections.Generic.IEnumerable\TSource|</returns>
		public static IEnumerable<KeyValuePair<TKey, TValue>> Remove<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> source, KeyValuePair<TKey, TValue> element)
		{
			return RemoveIterator<KeyValuePair<TKey, TValue>>(source, element);
		}

		/// <summary>
		/// Only the first item equal to element is skipped; later equal items are kept. Example:
		/// [1,2,1] with element 1 yields 2, 1. Equality is the default comparer's, so null items are
		/// compared too.
		/// </summary>
		private static IEnumerable<TSource> RemoveIterator<TSource>(IEnumerable<TSource> source, TSource element)
		{
			// Latches after the first match, so Equals is not called again for the remaining
			// items.
			bool removed = false;
			foreach (TSource i in source)
			{
				if (!removed)
					if (EqualityComparer<TSource>.Default.Equals(i, element))
					{
						removed = true;
						continue;
					}

				yield return i;
			}
		}

		/// <summary>
		/// 返回集合中除满足条件的单一成员后的集合
		/// </summary>
		/// <typeparam name="TSource">集合成员类型</typeparam>
		/// <param name="source">集合本身</param>
		/// <param name="match">用于搜索要移除的成员的谓词</param>
		/// <returns>一个新的 System.Collections.Generic.IEnumerable\TSource|</returns>
		public static IEnumerable<TSource> Remove<TSource>(this IEnumerable<TSource> source, Predicate<TSource> match)
		{
			return RemoveIterator<TSource>(source, match);
		}

		/// <summary>
		/// 返回集合中除满足条件的单一成员后的集合
		/// </summary>
		/// <typeparam name="TKey">成员键类型</typeparam>
		/// <typeparam name="TValue">成员值类型</typeparam>
		/// <param name="source">集合本身</param>
		/// <param name="match">用于搜索要移除的成员的谓词</param>
		/// <returns>一个新的 System.Collections.Generic.IEnumerable\TSource|</returns>
		public static IEnumerable<KeyValuePair<TKey, TValue>> Remove<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> source, Predicate<KeyValuePair<TKey, TValue>> match)
		{
			return RemoveIterator<KeyValuePair<TKey, TValue>>(source, match);
		}

		/// <summary>
		/// Like the equality version, only the first item that satisfies match is dropped. After
		/// that, match is no longer invoked. Example: [3,4,6] with an even test yields 3, 6.
		/// </summary>
		private static IEnumerable<TSource> RemoveIterator<TSource>(IEnumerable<TSource> source, Predicate<TSource> match)
		{
			bool removed = false;
			foreach (TSource element in source)
			{
				if (!removed)
					if (match(element))
					{
						removed = true;
						continue;
					}

				yield return element;
			}
		}

		/// <summary>
		/// 移除集合中符合指定表达式的所有成员。
		/// </summary>
		/// <typeparam name="TSource">集合成员类型</typeparam>
		/// <param name="source">集合本身</param>
		/// <param name="match">用于搜索要移除的成员的谓词</param>
		/// <returns>一个新的 System.Collections.Generic.IEnumerable\TSource|</returns>
		public static IEnumerable<TSource> RemoveAll<TSource>(this IEnumerable<TSource> source, Predicate<TSource> match)
		{
			return RemoveAllIterator<TSource>(source, match);
		}

		/// <summary>
		/// 移除集合中符合指定表达式的所有成员。
		/// </summary>
		/// <typeparam name="TKey">成员键类型</typeparam>
		/// <typeparam name="TValue">成员值类型</typeparam>
		/// <param name="source">集合本身</param>
		/// <param name="match">用于搜索要移除的成员的谓词</param>
		/// <returns>一个新的 System.Collections.Generic.IEnumerable\TSource|</returns>
		public static IEnumerable<KeyValuePair<TKey, TValue>> RemoveAll<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> source, Predicate<KeyValuePair<TKey, TValue>> match)
		{
			return RemoveAllIterator<KeyValuePair<TKey, TValue>>(source, match);
		}

		/// <summary>
		/// 移除集合中符合指定表达式的所有成员。
		/// </summary>
		/// <typeparam name="TKey">成员键类型</typeparam>
		/// <typeparam name="TValue">成员值类型</typeparam>
		/// <param name="source">集合本身</param>
		/// <param name="match">用于搜索要移除的成员的谓词</param>
		/// <returns>一个新的 System.Collections.Generic.IEnumerable\TSource|</returns>
		public static IEnumerable<KeyValuePair<TKey, TValue>> RemoveAll<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> source, Predicate<TKey> match)
		{
			// The key predicate is wrapped into a pair predicate so the same iterator serves both.
			// The value overload below does the same with Value.
			return RemoveAllIterator<KeyValuePair<TKey, TValue>>(source, x => match(x.Key));
		}

		/// <summary>
		/// 移除集合中符合指定表达式的所有成员。
		/// </summary>
		/// <typeparam name="TKey">成员键类型</typeparam>
		/// <typeparam name="TValue">成员值类型</typeparam>
		/// <param name="source">集合本身</param>
		/// <param name="match">用于搜索要移除的成员的谓词</param>
		/// <returns>一个新的 System.Collections.Generic.IEnumerable\TSource|</returns>
		public static IEnumerable<KeyValuePair<TKey, TValue>> RemoveAll<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> source, Predicate<TValue> match)
		{
			return RemoveAllIterator<KeyValuePair<TKey, TValue>>(source, x => match(x.Value));
		}

		/// <summary>
		/// Unlike RemoveIterator, this drops every matching item and calls match once per item.
		/// Example: [3,4,6] with an even test yields 3.
		/// </summary>
		private static IEnumerable<TSource> RemoveAllIterator<TSource>(IEnumerable<TSource> source, Predicate<TSource> match)
		{
			foreach (TSource element in source)
				if (!match(element))
					yield return element;
		}
		#endregion [ Remove ] 

		#region [ ConvertAll ] 
		/// <summary>
		/// 将集合中的每个成员转换为另一种类型
		/// </summary>
		/// <typeparam name="TInput">集合成员元类型</typeparam>
		/// <typeparam name="TOutput">集合成员结果类型</typeparam>
		/// <param name="source">集合本身</param>
		/// <param name="converter">用于将每个成员从一种类型转换为另一种类型的 System.Converter\TInput, TOutput| 委托</param>
		/// <returns>一个新的 System.Collections.Generic.IEnumerable\TSource|</returns>
		public static IEnumerable<TOutput> ConvertAll<TInput, TOutput>(this IEnumerable<TInput> source, Converter<TInput, TOutput> converter)
		{
			return ConvertAllIterator<TInput, TOutput>(source, converter);
		}

		/// <summary>
		/// 将每个集合成员转换为另一种类型
		/// </summary>
		/// <typeparam name="TKey">成员键类型</typeparam>
		/// <typeparam name="TValue">成员值类型</typeparam>
		/// <typeparam name="TOutput">集合成员结果类型</typeparam>
		/// <param name="source">集合本身</param>
		/// <param name="converter">用于将每个成员从一种类型转换为另一种类型的 System.Converter\TInput, TOutput| 委托</param>
		/// <returns>一个新的 System.Collections.Generic.IEnumerable\TSource|</returns>
		public static IEnumerable<TOutput> ConvertAll<TKey, TValue, TOutput>(this IEnumerable<KeyValuePair<TKey, TValue>> source, Converter<KeyValuePair<TKey, TValue>, TOutput> converter)
		{
			return ConvertAllIterator<KeyValuePair<TKey, TValue>, TOutput>(source, converter);
		}

		/// <summary>
		/// 将每个集合成员转换为另一种类型
		/// </summary>
		/// <typeparam name="TKey">成员键类型</typeparam>
		/// <typeparam name="TValue">成员值类型</typeparam>
		/// <typeparam name="TNewKey">成员新键类型</typeparam>
		/// <typeparam name="TNewValue">成员新值类型</typeparam>
		/// <param name="source">集合本身</param>
		/// <param name="converter">用于将每个成员从一种类型转换为另一种类型的 System.Converter\TInput, TOutput| 委托</param>
		/// <returns>一个新的 System.Collections.Generic.IEnumerable\TSource|</returns>
		public static IEnumerable<KeyValuePair<TNewKey, TNewValue>> ConvertAll<TKey, TValue, TNewKey, TNewValue>(IEnumerable<KeyValuePair<TKey, TValue>> source, Converter<KeyValuePair<TKey, TValue>, KeyValuePair<TNewKey, TNewValue>> converter)
		{
			return ConvertAllIterator<KeyValuePair<TKey, TValue>, KeyValuePair<TNewKey, TNewValue>>(source, converter);
		}

		/// <summary>
		/// 将每个集合成员的Key转换为另一种类型
		/// </summary>
		/// <typeparam name="TKey">成员键类型</typeparam>
		/// <typeparam name="TValue">成员值类型</typeparam>
		/// <typeparam name="TNewKey">成员新键类型</typeparam>
		/// <param name="source">集合本身</param>
		/// <param name="converter">用于将每个成员从一种类型转换为另一种类型的 System.Converter\TInput, TOutput| 委托</param>
		/// <returns>一个新的 System.Collections.Generic.IEnumerable\TSource|</returns>
		public static IEnumerable<KeyValuePair<TNewKey, TValue>> ConvertAll<TKey, TValue, TNewKey>(this IEnumerable<KeyValuePair<TKey, TValue>> source, Converter<KeyValuePair<TKey, TValue>, KeyValuePair<TNewKey, TValue>> converter)
		{
			return ConvertAllIterator<KeyValuePair<TKey, TValue>, KeyValuePair<TNewKey, TValue>>(source, converter);
		}

		/// <summary>
		/// 将每个集合成员的Value转换为另一种类型
		/// </summary>
		/// <typeparam name="TKey">成员键类型</typeparam>
		/// <typeparam name="TValue">成员值类型</typeparam>
		/// <typeparam name="TNewValue">成员新值类型</typeparam>
		/// <param name="source">集合本身</param>
		/// <param name="converter">用于将每个成员从一种类型转换为另一种类型的 System.Converter\TInput, TOutput| 委托</param>
		/// <returns>一个新的 System.Collections.Generic.IEnumerable\TSource|</returns>
		public static IEnumerable<KeyValuePair<TKey, TNewValue>> ConvertAll<TKey, TValue, TNewValue>(this IEnumerable<KeyValuePair<TKey, TValue>> source, Converter<KeyValuePair<TKey, TValue>, KeyValuePair<TKey, TNewValue>> converter)
		{
			return ConvertAllIterator<KeyValuePair<TKey, TValue>, KeyValuePair<TKey, TNewValue>>(source, converter);
		}

		/// <summary>
		/// The converter runs lazily, once per item per enumeration. Enumerating the result twice
		/// calls it twice for every item.
		/// </summary>
		private static IEnumerable<TOutput> ConvertAllIterator<TInput, TOutput>(IEnumerable<TInput> source, Converter<TInput, TOutput> converter)
		{
			foreach (TInput element in source)
				yield return converter(element);
		}
		#endregion [ ConvertAll ] 

		#region [ Exists ] 
		/// <summary>
		/// 确定集合中是否存在与指定谓词所定义的条件相匹配的成员
		/// </summary>
		/// <typeparam name="TValue">集合成员类型</typeparam>
		/// <param name="match">用于检查的谓词</param>
		/// <returns>若match定义的条件匹配数组中存在成员，则为true；否则为false</returns>
		public static bool Exists<TValue>(this IEnumerable<TValue> source, Predicate<TValue> match)
		{
			// Stops at the first match; an empty source returns false.
			foreach (TValue element in source)
				if (match(element))
					return true;

			return false;
		}
		#endregion [ Exists ] 

		#region [ ToDictionary ] 
		/// <summary>
		/// 将集合中的所有元素存放到 System.Collections.Generic.Dictionary\TKey, TValue|，并返回该 System.Collections.Generic.Dictionary\TKey, TValue|
		/// </summary>
		/// <typeparam name="TKey">成员键类型</typeparam>
		/// <typeparam name="TValue">成员值类型</typeparam>
		/// <param name="source">集合本身</param>
		/// <returns>包含输入集合中存储的元素的 System.Collections.Generic.Dictionary\TKey, TValue|（Key不可重复）。</returns>
		public static IDictionary<TKey, TValue> ToDictionary<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> source)
		{
			// With one type argument fewer, this call binds to LINQ's ToDictionary with key and
			// value selectors, not back to this method. A duplicate key makes LINQ throw.
			return source.ToDictionary(x => x.Key, y => y.Value);
		}
		#endregion [ ToDictionary ] 

		#region [ ConcatToString ] 
		/// <summary>
		/// 将集合中的成员按 concatString 连接为一个字符串
		/// </summary>
		/// <typeparam name="T">集合成员类型</typeparam>
		/// <param name="source">集合本身</param>
		/// <param name="concatString">将数组中的成员连接为一个字符串的分隔符</param>
		/// <returns>成员按concatString分隔符连接成的字符串</returns>
		public static string ConcatToString<T>(this IEnumerable<T> source, string concatString)
		{
			// The sequence is materialized into an array before the join.
			return ArrayExtensions.ConcatToString(source.ToArray(), concatString);
		}
		#endregion [ ConcatToString ] 

		#region [ Check ] 
		/// <summary>
		/// This is the base check that every other Check overload runs first, so a null source is
		/// always reported before any other argument.
		/// </summary>
		private static void Check<TSource>(IEnumerable<TSource> source)
		{
			if (source == null)
				throw new ArgumentNullException("source");
		}

		/// <summary>
		/// Used for sequence methods that take one delegate; paramName is the name reported in the
		/// exception.
		/// </summary>
		private static void Check<TSource>(IEnumerable<TSource> source, Delegate dele, string paramName)
		{
			Check(source);

			if (dele == null)
				throw new ArgumentNullException(paramName);
		}

		private static void Check<TInput, TOutput>(IEnumerable<TInput> source, Delegate dele, string paramName)
		{
			Check(source);

			if (dele == null)
				throw new ArgumentNullException(paramName);
		}

		/// <summary>
		/// This overload is more specific for pair sequences, so it is the one chosen when source
		/// holds KeyValuePair items.
		/// </summary>
		private static void Check<TKey, TValue>(IEnumerable<KeyValuePair<TKey, TValue>> source, Delegate dele, string paramName)
		{
			Check(source);
			
			if (dele == null)
				throw new ArgumentNullException(paramName);
		}

		/// <summary>
		/// The delegates are tested in argument order, so when both are null only the first name is
		/// reported.
		/// </summary>
		private static void Check<TSource>(IEnumerable<TSource> source, Delegate dele0, string paramName0, Delegate dele1, string paramName1)
		{
			Check(source);

			if (dele0 == null)
				throw new ArgumentNullException(paramName0);

			if (dele1 == null)
				throw new ArgumentNullException(paramName1);
		}

		private static void Check<TSource>(IEnumerable<TSource> source, params TSource[] elements)
		{
			Check(source);

			if (elements == null)
				throw new ArgumentNullException("elements");
		}

		private static void Check<TSource>(IEnumerable<TSource> source, IEnumerable<TSource> other)
		{
			Check(source);

			if (other == null)
				throw new ArgumentNullException("other");
		}

		/// <summary>
		/// Argument order matters for the report: source first, then other, then comparer.
		/// </summary>
		private static void Check<TSource>(IEnumerable<TSource> source, IEnumerable<TSource> other, IEqualityComparer<TSource> comparer)
		{
			Check(source);

			if (other == null)
				throw new ArgumentNullException("other");

			if (comparer == null)
				throw new ArgumentNullException("comparer");
		}

		/// <summary>
		/// Used only by the selector-based Contains.
		/// </summary>
		private static void Check<TSource, TResult>(IEnumerable<TSource> source, TResult value, Func<TSource, TResult> selector)
		{
			Check(source);

			if (value == null)
				throw new ArgumentNullException("value");

			if (selector == null)
				throw new ArgumentNullException("selector");
		}
		#endregion [ Check ] 
	}
}
