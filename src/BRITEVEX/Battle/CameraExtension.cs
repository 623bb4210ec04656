/*
 * These camera helpers do two things: one scales an object so it covers the camera's view at the
 * object's distance, and the other starts a shake when the camera has a CameraShake component.
 */
using UnityEngine;

namespace BRITEVEX.Battle
{
    public static class CameraExtension
    {
        public static void CameraFillOjbect(this Camera cam, GameObject objScale)
        {
            cam.transform.rotation = Quaternion.Euler(Vector3.zero);
            var distanceObjectToCamera = Vector3.Distance(objScale.transform.position, cam.transform.position);
            var positionFillCamera1 = cam.ViewportToWorldPoint(new Vector3(0, 0, distanceObjectToCamera));
            var positionFillCamera2 = cam.ViewportToWorldPoint(new Vector3(1, 1, distanceObjectToCamera));
            // The bottom-left and top-right viewport corners at that depth give the view's world
            // width and height, which become the object's x and y scale, so an object one unit
            // across fills the view; the z scale is kept.
            var scaleBackGround = positionFillCamera2 - positionFillCamera1;
            scaleBackGround.z = objScale.transform.localScale.z;
            objScale.transform.localScale = scaleBackGround;
        }

        public static void Shake(this Camera camera, CameraShake.Types type,CameraShake.TypesAxis axis = CameraShake.TypesAxis.All)
        {
            var camerShake = camera.GetComponent<CameraShake>();
            if (camerShake == null) return;
            camerShake.ShakeCamera(type, axis);
        }
    }
}
