/*
 * Reflection helpers: the default value of a Type, and attribute lookups on fields that pass
 * inherit as true.
 */
using System;
using System.Reflection;

namespace GarreBex.CSharp.Extensions
{
	/// <summary>
	/// Type扩展方法
	/// </summary>
	public static class TypeExtensions
	{
		/// <summary>
		/// 类型的默认值：值类型为其零值，引用类型为null
		/// </summary>
		public static object DefaultValue(this Type type)
		{
			// Activator creates a zeroed value-type instance; for int this is a boxed 0.
			return type.IsValueType ? Activator.CreateInstance(type) : null;
		}
	}
}

namespace GarreBex
{
	/// <summary>
	/// FieldInfo扩展方法
	/// </summary>
	public static class FieldInfoExtensions
	{
		public static bool HasCustomAttribute<T>(this FieldInfo fieldInfo) where T : Attribute
		{
			return fieldInfo.IsDefined(typeof(T), true);
		}

		public static T FindAttribute<T>(this FieldInfo fieldInfo) where T : Attribute
		{
			// Returns null when the field has no such attribute.
			return (T)Attribute.GetCustomAttribute(fieldInfo, typeof(T), true);
		}
	}
}
