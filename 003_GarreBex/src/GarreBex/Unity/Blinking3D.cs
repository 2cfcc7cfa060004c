/*
 * Makes the mesh renderers of a GameObject pulse by ramping the alpha of every material that has a
 * _Color property up and down on each physics step. The static calls fetch or add the component.
 * StartBlinkingImpl then collects the renderers once, resets the ramp and sets its step size,
 * while StopBlinkingImpl puts alpha back to full and halts the ramp. Alpha is kept on a 0 to 255
 * scale and divided by 255 only when it is written into the colour.
 */
using UnityEngine;
using System;
namespace GarreBex.Unity
{
	public sealed class Blinking3D : MonoBehaviour
	{
        #region UnitySerializeField
        /// <summary>
        /// Read only by InitRenders, and the renderer list is cached after the first start, so
        /// changing this later has no effect.
        /// </summary>
        [SerializeField]
        private bool isContainsChild = true;
        #endregion
        #region Field

        /// <summary>
        /// Null until the first start, and SetColorAlpha does nothing while it is null, so a
        /// freshly added component changes no colours even though isBlinking starts true.
        /// </summary>
        private MeshRenderer[] renders;

        private float alpha=0;
        private float dir=1;
        [SerializeField]
        private float flashSpeed=15;
        private bool isBlinking = true;

        #endregion


        #region Public

        public static void StartBlinking3D(GameObject go)
        {
            Blinking3D script = Unity3DUtility.GetOrAddComponent<Blinking3D>(go);
            script.StartBlinkingImpl();
        }

        public static void StartBlinking3D(GameObject go, float stopDelayTime, float flashSpeed, Action onStoped)
        {
            Blinking3D script = Unity3DUtility.GetOrAddComponent<Blinking3D>(go);
            script.StartBlinkingImpl(flashSpeed);
            // A delay of zero or less leaves the object blinking until StopBlinking3D is called,
            // and onStoped is not invoked.
            if (stopDelayTime <= 0)
            {
                return;
            }
            // The stop runs before onStoped, so the callback sees the materials already back at
            // full alpha.
            SmartTimer.Subscribe(stopDelayTime).OnComplete(() => { script.StopBlinkingImpl(); onStoped.InvokeGracefully(); }).Start();
        }

        public static void StopBlinking3D(GameObject go)
        {
            // Adds the component if it is missing; in that case the renderer list is still null
            // and the stop changes no colours.
            Blinking3D script = Unity3DUtility.GetOrAddComponent<Blinking3D>(go);
            script.StopBlinkingImpl();
        }

        #endregion

        #region Internal
        private void Reinit()
        {
            alpha = 0;
            dir = 1;
            SetColorAlpha(alpha);
        }

        /// <summary>
        /// flashSpeed is the alpha change per fixed step on the 0 to 255 scale, so the default 15
        /// needs 17 steps to climb from 0 to 255.
        /// </summary>
        private void StartBlinkingImpl(float flashSpeed =15)
        {
            InitRenders();
            Reinit();
            this.flashSpeed = flashSpeed;
            isBlinking = true;
        }

        private void StopBlinkingImpl()
        {
            // Full opacity is written before the flag is cleared, so the object ends fully visible
            // rather than at whatever alpha the ramp had reached.
            SetColorAlpha(255);
            isBlinking = false;
        }
        private void InitRenders()
        {
            if(renders != null)
            {
                return;
            }
            if(isContainsChild)
            {
                renders = GetComponentsInChildren<MeshRenderer>(true);
            }
            else
            {
                renders = new MeshRenderer[1];
                renders[0] = GetComponent<MeshRenderer>();
            }            
        }

        /// <summary>
        /// Runs at the fixed timestep, so the blink rate follows the physics step rather than the
        /// frame rate.
        /// </summary>
        void FixedUpdate()
        {
            if (isBlinking)
            {
                Flash();
            }
        }

        void Flash()
        {
            // Traced with speed 15: 240 rises to 255 and is kept, the next step overshoots to 270,
            // is clamped to 255 and turns the direction down. The bottom behaves the same way at
            // 0, so each extreme is shown for two steps.
            alpha += flashSpeed * dir;
            if (alpha > 255)
            {
                alpha = 255;
                dir = -1;
            }
            if (alpha < 0)
            {
                alpha = 0;
                dir = 1;
            }
            SetColorAlpha(alpha);
        }

        private void SetColorAlpha(float tempA)
        {
            if(renders == null)
            {
                return;
            }
            for (int i = 0; i < renders.Length; i++)
            {
                Renderer r = renders[i];
                // Only materials that expose _Color are changed; other materials on the same
                // renderer keep their alpha.
                for (int j = 0; j < r.materials.Length; j++)
                {
                    Material m = r.materials[j];
                    if (m.HasProperty("_Color"))
                    {
                        Color color = m.color;
                        color.a = tempA / 255f;
                        m.color = color;
                    }
                }
            }
        }
        #endregion
    }
}
