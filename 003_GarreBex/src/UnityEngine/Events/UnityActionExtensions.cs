/*
 * Null-safe invoke helpers for UnityAction delegates with zero to four arguments. Each calls the
 * delegate only when it is non-null and returns whether it ran.
 */
using UnityEngine;
using UnityEngine.Events;


namespace UnityEngine.Events
{
    public static class UnityActionExtensions
    {
        /// <summary>
        /// 若Action为空再调用会产生未处理异常
        /// 用算符简化操作必须保证变量非空
        /// </summary>
        /// <param name="unityAction"></param>
        public static bool InvokeGracefully(this UnityAction unityAction)
        {
            // A null delegate returns false instead of throwing. An exception thrown by the
            // delegate itself is not caught and reaches the caller.
            if (unityAction != null)
            {
                unityAction();
                return true;
            }
            return false;
        }
        /// <summary>
        /// The overloads with arguments follow the same rule and pass their arguments through
        /// unchanged.
        /// </summary>
        public static bool InvokeGracefully<T>(this UnityAction<T> unityAction, T arg)
        {
            if (unityAction != null)
            {
                unityAction(arg);
                return true;
            }
            return false;
        }
        public static bool InvokeGracefully<T0, T1>(this UnityAction<T0, T1> unityAction, T0 arg0, T1 arg1)
        {
            if (unityAction != null)
            {
                unityAction(arg0, arg1);
                return true;
            }
            return false;
        }
        public static bool InvokeGracefully<T0, T1, T2>(this UnityAction<T0, T1, T2> unityAction, T0 arg0, T1 arg1, T2 arg2)
        {
            if (unityAction != null)
            {
                unityAction(arg0, arg1, arg2);
                return true;
            }
            return false;
        }
        public static bool InvokeGracefully<T0, T1, T2, T3>(this UnityAction<T0, T1, T2, T3> unityAction, T0 arg0, T1 arg1, T2 arg2, T3 arg3)
        {
            if (unityAction != null)
            {
                unityAction(arg0, arg1, arg2, arg3);
                return true;
            }
            return false;
        }
    }
}
