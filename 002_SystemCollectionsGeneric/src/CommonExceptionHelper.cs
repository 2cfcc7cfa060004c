/*
 * Throws ArgumentNullException for a null argument, putting the method name and the parameter name
 * in the message.
 */
using System;

namespace GarreBex.CSharp
{
	/// <summary>
	/// 通用异常帮助类
	/// </summary>
	public static class CommonExceptionHelper
	{
		/// <summary>
		/// 参数为null时抛出ArgumentNullException，消息中带有调用的方法名
		/// </summary>
		public static void CheckArgumentNull(object obj, string methodName, string paramName)
		{
			if (obj == null)
				throw new ArgumentNullException(paramName, methodName + ": " + paramName + " is null.");
		}

		/// <summary>
		/// 扩展方法形式，参数名为类型名
		/// </summary>
		public static void CheckArgumentNull<T>(this T obj, string methodName) where T : class
		{
			// The parameter name is the static type, so a null string argument is reported as
			// String.
			CheckArgumentNull(obj, methodName, typeof(T).Name);
		}
	}
}
