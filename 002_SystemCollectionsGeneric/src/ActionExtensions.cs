/*
 * Null-tolerant invoke for Action delegates with zero, one, two or four arguments. Each returns
 * false without calling when the delegate is null, and otherwise calls it and returns true.
 */
namespace System
{
	public static class ActionExtensions
	{
		public static bool InvokeGracefully(this Action action)
		{
			if (action == null)
				return false;
			action();
			return true;
		}

		public static bool InvokeGracefully<T>(this Action<T> action, T arg)
		{
			if (action == null)
				return false;
			action(arg);
			return true;
		}

		public static bool InvokeGracefully<T0, T1>(this Action<T0, T1> action, T0 arg0, T1 arg1)
		{
			if (action == null)
				return false;
			action(arg0, arg1);
			return true;
		}

		public static bool InvokeGracefully<T0, T1, T2, T3>(this Action<T0, T1, T2, T3> action, T0 arg0, T1 arg1, T2 arg2, T3 arg3)
		{
			if (action == null)
				return false;
			action(arg0, arg1, arg2, arg3);
			return true;
		}
	}
}
