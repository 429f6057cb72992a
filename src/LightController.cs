/*
 * Sets the sun's local rotation from per-car lists, using the back list when the camera manager's
 * active frame is 0 and the front list for any other frame.
 */
using System.Collections.Generic;
using MIVEFEN;
using UnityEngine;

public class LightController : MonoBehaviour
{	
    public Transform sun;
    public List<Vector3> rotationsBack;
    public List<Vector3> rotationsFront;

    public void Init(Transform sun)
    {
        this.sun = sun;
        setLightRotation();
    }

    public void setLightRotation()
    {
        int viewIndex = CameraManager.instance.GetActiveFrame();

        // Car IDs are read as starting at 1, so ID 3 uses index 2; an index past either list, or a
        // missing sun, leaves the rotation unchanged.
        int carId = CarManager.Instance.GetCurrentCarID() - 1;
        if (rotationsBack.Count <= carId
            || rotationsFront.Count <= carId
            || sun == null)
        {
            return;
        }

        if (viewIndex == 0)
        {
            sun.localRotation = Quaternion.Euler(rotationsBack[carId]);
        }
        else
        {
            sun.localRotation = Quaternion.Euler(rotationsFront[carId]);
        }
    }

}
