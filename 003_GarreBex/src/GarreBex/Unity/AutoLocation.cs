/*
 * Moves a camera, or a first-person rig with a child camera, to a point in front of an object so
 * that the object's renderer bounds fill the view. Each overload chooses the framing the same way.
 * The largest bounds dimension decides whether the viewer stands out along +Z or +X. The distance
 * is the near-side extent plus that dimension times the cosine of half the field of view. The
 * first overload moves and aims a camera, the second moves the rig at its own height and then
 * tilts its camera, and the third returns the rig's pose through ref parameters without moving the
 * rig.
 */
namespace GarreBex.Unity
{
    using UnityEngine;

    // 自动定位
    public class AutoLocation
    {

        public static void SetCamera(GameObject orientGo, Camera viewCam)
        {
            Renderer render   = orientGo.GetComponent<Renderer>();
            // Half of fieldOfView is turned from degrees into radians before the cosine is taken;
            // a 60-degree view gives cos(30°) ≈ 0.866.
            float cosHalfDist = Mathf.Cos((viewCam.fieldOfView / 2f) / 180f * Mathf.PI);

            // X最大 (a tie with Z, such as a square plane, frames the X side)
            if (render.bounds.size.x > render.bounds.size.y && render.bounds.size.x >= render.bounds.size.z)
            {
                // Here X is the largest dimension, so the viewer stands along +Z. For bounds 4×1×2
                // and a 60-degree view, the offset is z = 1 + 4 × 0.866 ≈ 4.46.
                viewCam.transform.position = orientGo.transform.position + new Vector3(0, 0, render.bounds.extents.z + render.bounds.size.x * cosHalfDist);
            }
            // Z最大
            else if (render.bounds.size.z > render.bounds.size.y && render.bounds.size.z > render.bounds.size.x)
            {
                // This branch is reached only when Z strictly exceeds both other sizes; the viewer
                // stands along +X, pushed back by the X extent.
                viewCam.transform.position = orientGo.transform.position + new Vector3(render.bounds.extents.x + render.bounds.size.z * cosHalfDist, 0, 0);
            }
            else if (render.bounds.size.z > render.bounds.size.x)
            {
                // Here Y is at least Z and Z exceeds X (e.g. 1×4×2), so the height sets the
                // distance and the viewer stands along +X.
                viewCam.transform.position = orientGo.transform.position + new Vector3(render.bounds.extents.x + render.bounds.size.y * cosHalfDist, 0, 0);
            }
            else
            {
                // This covers the rest, where Y ≥ X ≥ Z, including a cube, which is framed along
                // +Z by its height.
                viewCam.transform.position = orientGo.transform.position + new Vector3(0, 0, render.bounds.extents.z + render.bounds.size.y * cosHalfDist);
            }

            // Offsets are added to the transform position, not bounds.center, so an object whose
            // pivot is off its visual centre is framed around the pivot.
            viewCam.transform.LookAt(orientGo.transform.position);
        }

        public static void SetCamera(GameObject orientGo, GameObject fpsGo)
        {
            Renderer render   = orientGo.GetComponent<Renderer>();
            // GetComponentInChildren also checks fpsGo itself, so a camera placed directly on the
            // rig is found too.
            Camera camMain    = fpsGo.GetComponentInChildren<Camera>();
            float cosHalfDist = Mathf.Cos((camMain.fieldOfView / 2f) / 180f * Mathf.PI);

            // The target keeps the rig's current height, so the rig moves only horizontally and
            // never to the object's Y.
            Vector3 a = new Vector3(orientGo.transform.position.x, fpsGo.transform.position.y, orientGo.transform.position.z);

            // X最大 (a tie with Z, such as a square plane, frames the X side)
            if (render.bounds.size.x > render.bounds.size.y && render.bounds.size.x >= render.bounds.size.z)
            {
                fpsGo.transform.position = a + new Vector3(0, 0, render.bounds.extents.z + render.bounds.size.x * cosHalfDist);
            }
            // Z最大
            else if (render.bounds.size.z > render.bounds.size.y && render.bounds.size.z > render.bounds.size.x)
            {
                fpsGo.transform.position = a + new Vector3(render.bounds.extents.x + render.bounds.size.z * cosHalfDist, 0, 0);
            }
            else if (render.bounds.size.z > render.bounds.size.x)
            {
                fpsGo.transform.position = a + new Vector3(render.bounds.extents.x + render.bounds.size.y * cosHalfDist, 0, 0);
            }
            else
            {
                fpsGo.transform.position = a + new Vector3(0, 0, render.bounds.extents.z + render.bounds.size.y * cosHalfDist);
            }

            // The rig and a share a height, so this only yaws the rig. It must run before the next
            // line, because the child camera's world position follows the rig.
            fpsGo.transform.forward = (a - fpsGo.transform.position).normalized;
            // The camera then points at the object's real position, adding the pitch that the rig
            // itself does not take.
            camMain.transform.forward = (orientGo.transform.position - camMain.transform.position).normalized;
        }
        
        /// <summary>
        /// fpsPosition is only written, never read, and fpsGo is left where it is.
        /// </summary>
        public static void SetCamera(GameObject orientGo, GameObject fpsGo, ref Vector3 fpsPosition, ref Quaternion fpsRotation, ref Quaternion fpsCamRotation)
        {
            Renderer render   = orientGo.GetComponent<Renderer>();
            Camera camMain    = fpsGo.GetComponentInChildren<Camera>();
            float cosHalfDist = Mathf.Cos((camMain.fieldOfView / 2f) / 180f * Mathf.PI);

            Vector3 a = new Vector3(orientGo.transform.position.x, fpsGo.transform.position.y, orientGo.transform.position.z);

            // X最大 (a tie with Z, such as a square plane, frames the X side)
            if (render.bounds.size.x > render.bounds.size.y && render.bounds.size.x >= render.bounds.size.z)
            {
                fpsPosition = a + new Vector3(0, 0, render.bounds.extents.z + render.bounds.size.x * cosHalfDist);
            }
            // Z最大
            else if (render.bounds.size.z > render.bounds.size.y && render.bounds.size.z > render.bounds.size.x)
            {
                fpsPosition = a + new Vector3(render.bounds.extents.x + render.bounds.size.z * cosHalfDist, 0, 0);
            }
            else if (render.bounds.size.z > render.bounds.size.x)
            {
                fpsPosition = a + new Vector3(render.bounds.extents.x + render.bounds.size.y * cosHalfDist, 0, 0);
            }
            else
            {
                fpsPosition = a + new Vector3(0, 0, render.bounds.extents.z + render.bounds.size.y * cosHalfDist);
            }

            GameObject fpsGOT = new GameObject("FPSGOT");
            GameObject fpsCAM = new GameObject("FPSCAM");
            fpsCAM.transform.parent = fpsGOT.transform;
            
            fpsGOT.transform.position   = fpsPosition;
            fpsCAM.transform.localPosition = camMain.transform.localPosition;

            fpsGOT.transform.forward = (a - fpsGOT.transform.position).normalized;
            fpsCAM.transform.forward = (orientGo.transform.position - fpsCAM.transform.position).normalized;

            fpsRotation     = fpsGOT.transform.rotation;
            fpsCamRotation  = fpsCAM.transform.rotation;

            GameObject.Destroy(fpsGOT);
        }

    }
}
