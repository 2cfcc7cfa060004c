/*
 * Static helpers for Unity scenes: fetching or creating components, searching objects and
 * components by type or by implemented interface, and destroying an object when its component set
 * matches. Further helpers turn mouse positions into drag targets, encode images as PNG data URIs
 * and broadcast SendMessage calls. Scene-wide searches built on FindObjectsOfType see only active
 * objects. GetAllObjectsInScene, FindComponentsWithInterface(GameObject) and
 * FindInterfacesFromScene also reach inactive ones. Interface lookups match a component when T is
 * among the interfaces its runtime type implements, so a class type for T never matches.
 */
namespace GarreBex.Unity
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.SceneManagement;

    public static class Unity3DUtility
    {

        #region Unity Component
        /// <summary>
        /// The callback runs in both branches, so callers can configure the component whether it
        /// was found or just added.
        /// </summary>
        public static T GetOrAddComponent<T>(GameObject go, Action<T> add = null)
            where T : Component
        {
            T component = GetComponent<T>(go);

            if(component)
            {
                add.InvokeGracefully(component);
            }
            else
            {
                component = go.AddComponent<T>();
                add.InvokeGracefully(component);
            }
            return component;
        }
        public static T GetOrAddComponent<T>(Action<T> add = null)
            where T : Component
        {
            // Only active objects are searched, so an inactive existing component leads to a new
            // GameObject, named after the type's full name.
            T component = GameObject.FindObjectOfType<T>();

            if (component)
            {
                add.InvokeGracefully(component);
            }
            else
            {
                GameObject obj  = new GameObject(typeof(T).ToString());
                       component= obj.AddComponent<T>();

                add.InvokeGracefully(component);
            }
            return component;
        }

        public static T GetComponent<T>(GameObject go, Action<T> get = null)
            where T : Component
        {
            // Unity's overloaded bool test treats destroyed components as missing, so the callback
            // runs only for a live component, and null is returned otherwise.
            T component = go.GetComponent<T>();

            if (component)
            {
                get.InvokeGracefully(component);
            }
            return component;
        }
        public static T GetComponent<T>(Action<T> get = null)
            where T : Component
        {
            T component = GameObject.FindObjectOfType<T>();

            if (component)
            {
                get.InvokeGracefully(component);
            }
            return component;
        }

        public static List<GameObject> GetAllObjectsInScene(bool bOnlyRoot)
        {
            // FindObjectsOfTypeAll also returns inactive objects and objects outside the open
            // scenes.
            GameObject[] pAllObjects= (GameObject[])Resources.FindObjectsOfTypeAll(typeof(GameObject));
            List<GameObject> pReturn= new List<GameObject>();

            foreach (GameObject pObject in pAllObjects)
            {
                if (bOnlyRoot == false || pObject.transform.parent == null)
                {
                    // Flags are compared for equality, so only objects whose flags are exactly
                    // NotEditable or exactly HideAndDontSave are skipped.
                    if (pObject.hideFlags == HideFlags.NotEditable || pObject.hideFlags == HideFlags.HideAndDontSave)
                        continue;

                    pReturn.Add(pObject);
                }
            }

            return pReturn;
        }

        public static void DestoryObjectWithComponents<T>(T t, params Component[] subComponents)
            where T : Component
        {
            DestoryObjectWithComponents(t, subComponents, false);
        }
        public static void DestoryObjectWithComponentsOnly<T>(T t, params Component[] subComponents)
            where T : Component
        {
            DestoryObjectWithComponents(t, subComponents, true);
        }
        static void DestoryObjectWithComponents<T>(T t, Component[] subComponents, bool isOnlyContainComponents)
            where T : Component
        {
            Component[] components    = t.GetComponents<Component>();
            List<Component> tdestroyList= subComponents.ToList();

            // Removing t before adding it back keeps it in the list once, even when the caller
            // also passed it among subComponents.
            tdestroyList.RemoveAll(x => x == t);
            tdestroyList.Add(t);

            if (components.Contains(tdestroyList))
            {
                // In the "only" mode the counts must match as well. A Transform plus t, checked
                // against [Transform, t], gives 2 and 2, so the object goes; adding a MeshRenderer
                // makes it 3, and the object stays.
                if (isOnlyContainComponents == false ||
                   (isOnlyContainComponents == true && components.Length == tdestroyList.Count))
                {
                    // The whole GameObject is destroyed, not just the listed components.
                    GameObject.Destroy(t.gameObject);
                }
            }
        }
        #endregion

        #region Unity component find
        public static T[] FindAllOfType<T>(GameObject root) where T : Component
        {
            // A null root yields an empty array rather than an exception.
            if (null == root)
                return new T[0];

            List<T> coms = new List<T>();
            var com = root.GetComponent<T>();
            if (null != com)
                coms.Add(com);

            // Results list the root first, then go depth-first with each child before its own
            // children; GetComponent takes only the first T on each object.
            FindAllOfTypeImpl<T>(root, coms);

            return coms.ToArray();
        }

        private static void FindAllOfTypeImpl<T>(GameObject parent, List<T> coms) where T : Component
        {
            // Iterating a Transform visits its direct children, inactive ones included.
            foreach (Transform tr in parent.transform)
            {
                var com = tr.GetComponent<T>();
                if (null != com)
                    coms.Add(com);

                FindAllOfTypeImpl<T>(tr.gameObject, coms);
            }
        }
        #endregion

        #region 获取接口信息
        /// <summary>
        /// 获取实现某接口的组件
        /// </summary>
        public static T FindComponentWithInterface<T>(GameObject go)
        {
            // Only the object's own components are checked; the first match in GetComponents order
            // is returned, or default(T) when none matches.
            var targets = FindComponentsWithInterface<T>(go.GetComponents<Component>());
            if (targets.Length > 0)
                return (T)(object)targets[0];
            
            return default(T);
        }
        public static T FindComponentWithInterface<T>()
        {
            // Only active objects are searched here.
            var targets = FindComponentsWithInterface<T>(GameObject.FindObjectsOfType<Component>());
            if (targets.Length > 0)
                return (T)(object)targets[0];

            return default(T);
        }
        public static T[] FindComponentsWithInterface<T>(GameObject go)
        {
            // The true argument includes inactive descendants as well as the object itself.
            var all = go.GetComponentsInChildren<Component>(true);
            var targets = FindComponentsWithInterface<T>(all);

            return Array.ConvertAll(targets, x => (T)(object)x);
        }

        public static Component[] FindComponents(GameObject go, params Type[] except)
        {
            Component[] components = go.GetComponents<Component>();
            List<Component> remainComList = new List<Component>();
            components.ForEach(component =>
            {
                // Types are compared exactly, so a subclass of an excluded type is kept.
                if (!except.Contains(component.GetType()))
                    remainComList.Add(component);
            });

            return remainComList.ToArray();
        }

        public static Component[] FindComponents(params Type[] except)
        {
            Component[] components = GameObject.FindObjectsOfType<Component>();
            List<Component> remainComList = new List<Component>();
            components.ForEach(component =>
            {
                if (!except.Contains(component.GetType()))
                    remainComList.Add(component);
            });

            return remainComList.ToArray();
        }
        
        
        
        static Component[] FindComponentsWithInterface<T>(Component[] all)
        {
            var targets = all.FindAll(component => 
            {
                // Missing or destroyed components fail the Unity bool test and are skipped before
                // GetType is called.
                if (!component)
                    return false;

                var interfaces = component.GetType().GetInterfaces();

                return Array.Exists(interfaces, _interface => _interface == typeof(T));
            });

            return targets.ToArray();
        }

        public static T[] FindInterfacesFromScene<T>()
        {
            List<Component> allComponents;
            // Only the active scene is walked, but inactive descendants of its roots are included.
            Scene currentScene  = SceneManager.GetActiveScene();
            GameObject[] roots  = currentScene.GetRootGameObjects();

            allComponents       = new List<Component>();

            foreach(var go in roots)
            {
                var add = FindComponentsWithInterface<T>(go.GetComponentsInChildren<Component>(true));
                allComponents.AddRange(add);
            }
            return allComponents.ConvertAll(x=>(T)(object)x).ToArray();
        }
        #endregion

        //计算世界坐标的偏移量用来拖动
        public static Vector3 CalculateScreenToWorldOffset(Camera rayCamera, Vector3 srcWorldPosition, out Vector3 screenPosition)
        {
            // screenPosition.z holds the object's depth from the camera; reusing it projects the
            // mouse point back onto that same depth.
            screenPosition = rayCamera.WorldToScreenPoint(srcWorldPosition);

            Vector3 target = rayCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPosition.z));

            // Call this on press, and keep screenPosition and the returned offset for
            // CalculateScreenToWorldPosition while dragging.
            return srcWorldPosition - target;
        }

        //获取屏幕空间转换世界坐标
        public static Vector3 CalculateScreenToWorldPosition(Camera rayCamera, Vector3 screenPosition, Vector3 offsetPosition)
        {
            Vector3 current = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPosition.z);

            // Adding the offset keeps the grab point under the cursor. If the press landed 0.5
            // units right of the object's position, the offset is −0.5 on X, and the object
            // follows 0.5 units left of the cursor.
            return rayCamera.ScreenToWorldPoint(current) + offsetPosition;
        }


        public static string ImageToString(Texture2D tex)
        {
            return "data:image/png;base64," + Convert.ToBase64String(tex.EncodeToPNG());
        }
        public static string ImageToString(string path)
        {
            // The file's bytes are encoded as they are, under a PNG prefix whatever the format;
            // the length must fit in an int for Convert.ToInt32.
            System.IO.BinaryReader br = new System.IO.BinaryReader(new System.IO.FileStream(path, System.IO.FileMode.Open));
            byte[] bytes = new byte[br.BaseStream.Length];
            br.Read(bytes, 0, Convert.ToInt32(br.BaseStream.Length));
            br.Close();
            return "data:image/png;base64," + Convert.ToBase64String(bytes);
        }
        


        /// <summary>
        /// 广播消息
        /// </summary>
        public static void Broadcast(string funcName)
        {
            // FindObjectsOfType reaches only active objects. DontRequireReceiver avoids an error
            // where no method of that name exists, and SendMessage calls it on every MonoBehaviour
            // of each object.
            GameObject[] objs = GameObject.FindObjectsOfType(typeof(GameObject)) as GameObject[];

            for (int i = 0, len = objs.Length; i < len; i++)
                objs[i].SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>
        /// 广播消息
        /// </summary>
        public static void Broadcast(string funcName, object param)
        {
            GameObject[] objs = GameObject.FindObjectsOfType(typeof(GameObject)) as GameObject[];

            for (int i = 0, len = objs.Length; i < len; i++)
                objs[i].SendMessage(funcName, param, SendMessageOptions.DontRequireReceiver);
        }
    }
}
