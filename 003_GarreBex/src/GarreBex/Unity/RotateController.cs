/*
 * Turns transforms by a set angle about an axis over a set time, all driven from one shared
 * component that Rotate and StopRotate find or add. Each Update advances every pending rotation
 * and then drops the completed ones. A rotation's completion action runs once, in the frame it
 * completes.
 */
using GarreBex.Unity;
using UnityEngine;
using System.Collections.Generic;
using System;

namespace GarreBex.Unity
{
    public class RotateController : MonoBehaviour
    {
        List<RotateInfo> infos = new List<RotateInfo>();

        void Update()
        {
            // ForEach walks a copy, so a completion action may start or stop rotations; a stopped
            // one does not run.
            infos.ForEach(infos.Contains, x => x.Update());
            infos.RemoveAll(x => x.IsComplete);
        }

        public static void Rotate(Transform target, Vector3 axis, float angle, float time, Action action = null)
        {
            var info = new RotateInfo(target, axis, angle, time, action);
            var comp = Unity3DUtility.GetOrAddComponent<RotateController>();
            comp.infos.Add(info);
        }

        public static void StopRotate(Transform target)
        {
            var comp = Unity3DUtility.GetOrAddComponent<RotateController>();
            // Stopped rotations are dropped without running their completion action.
            comp.infos.RemoveAll(x => x.target == target);
        }

        public class RotateInfo
        {
            public Transform target;
            public Vector3 axis;
            public float angle;
            public float time;
            private float speed;
            private float startTime;
            public bool IsComplete;
            private Action action;

            public RotateInfo(Transform target, Vector3 axis, float angle, float time, Action action)
            {
                this.target = target;
                this.axis = axis;
                this.angle = angle;
                this.time = time;
                this.action = action;
                this.startTime = Time.time;

                // A constant rate in degrees per second: 90 degrees over 2 seconds gives 45
                // degrees per second.
                this.speed = angle / time;
            }

            public void Update()
            {
                if (IsComplete)
                    return;
                target.Rotate(axis, speed * Time.deltaTime, Space.Self);
                // Completion is judged by elapsed time, not by angle turned, so the total turn is
                // only close to angle; the step taken in the final frame still counts.
                if (Time.time - startTime > time)
                {
                    IsComplete = true;
                    action.InvokeGracefully();
                }
            }
        }
    }
}
