/*
 * Caches one object per type. Each entry is filled on first request by Singleton_.GetInstance and
 * returned from the dictionary afterwards. StaticSingletonScriptPool keeps one cache for the whole
 * process, while each SingletonScriptPool component holds its own Pool with a generic lookup and a
 * Type-based lookup over one dictionary.
 */
using System;
using System.Collections.Generic;
using GarreBex.Common.Singleton.Internal;
using GarreBex.CSharp.Extensions;
using UnityEngine;

namespace GarreBex.Unity
{
    /// <summary>
    ///     静态单例脚本池
    /// </summary>
    public static class StaticSingletonScriptPool
    {
        /// <summary>
        /// Static, so its entries last as long as the app domain.
        /// </summary>
        private static readonly Dictionary<Type, object> scriptPool = new Dictionary<Type, object>();

        public static T GetInstance<T>()
        {
            T instance = default(T);

            var type = typeof(T);

            if (scriptPool.ContainsKey(type))
            {
                // A stored null or default value is treated as missing and refilled. For example,
                // default(int) is 0, so a cached 0 triggers a new request.
                if (scriptPool[type] == null || scriptPool[type].Equals(default(T)))
                {
                    // instance starts as default(T) and is passed by ref for Singleton_ to fill.
                    Singleton_.GetInstance<T>(ref instance);
                    scriptPool[type] = instance;
                }
                else
                {
                    instance = (T)scriptPool[type];
                }
            }
            else
            {
                // The result is stored even if it stays default; the check above then refills it
                // on the next call.
                Singleton_.GetInstance(ref instance);
                scriptPool.Add(typeof(T), instance);
            }

            return instance;
        }
    }

    /// <summary>
    ///     单例脚本池
    /// </summary>
    public class SingletonScriptPool : MonoBehaviour
    {
        /// <summary>
        /// Created by whichever GetInstance overload is called first.
        /// </summary>
        private Pool pool;

        public T GetInstance<T>()
        {
            if (pool == null)
                pool = new Pool();
            return pool.GetInstance<T>();
        }

        public object GetInstance(Type type)
        {
            if (pool == null)
                pool = new Pool();
            return pool.GetInstance(type);
        }

        internal class Pool
        {
            /// <summary>
            /// Both overloads key on Type, so GetInstance&lt;Foo&gt;() and GetInstance(typeof(Foo))
            /// share one entry.
            /// </summary>
            private readonly Dictionary<Type, object> scriptPool = new Dictionary<Type, object>();

            internal T GetInstance<T>()
            {
                T instance = default(T);

                var type = typeof(T);

                if (scriptPool.ContainsKey(type))
                {
                    if (scriptPool[type] == null || scriptPool[type].Equals(default(T)))
                    {
                        Singleton_.GetInstance<T>(ref instance);
                        scriptPool[type] = instance;
                    }
                    else
                    {
                        instance = (T)scriptPool[type];
                    }
                }
                else
                {
                    Singleton_.GetInstance(ref instance);
                    scriptPool.Add(type, instance);
                }

                return instance;
            }

            internal object GetInstance(Type type)
            {
                // DefaultValue is the Type-based counterpart of default(T). It is used as the
                // starting value and in the missing-entry test.
                var ret = type.DefaultValue();

                if (scriptPool.ContainsKey(type))
                {
                    if (scriptPool[type] == null || scriptPool[type].Equals(type.DefaultValue()))
                    {
                        Singleton_.GetInstance(type, ref ret);
                        scriptPool[type] = ret;
                    }
                    else
                    {
                        ret = scriptPool[type];
                    }
                }
                else
                {
                    Singleton_.GetInstance(type, ref ret);
                    scriptPool.Add(type, ret);
                }

                return ret;
            }
        }
    }
}
