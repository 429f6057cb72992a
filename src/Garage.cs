/*
 * Shows a car model on a turntable seen by a camera that spins on its own each frame until a touch
 * begins, and then follows horizontal drags. SetCar replaces any earlier model, parents it under
 * carHolder and moves it to the garage layer; Close hides the camera and destroys the model. Calls
 * must come in the order TouchDown, TouchDrag, TouchUp, since TouchDown stores the pointer
 * position that drags measure from and blocks the auto rotation.
 */
using UnityEngine;

public class Garage : MonoBehaviour
{

	public const int GARAGE_LAYER = 14;

	public GameObject garageCamera;
	public float rotationSpeed;
	
	Vector3 pointerPosition;
	public float swipeSensitivity;
	bool blockRotation;
	
    public Animation carBuyAnimation;
	public GameObject carHolder;
	GameObject carModel;
	
	public AudioSource unlockSound;
	
	void Update()
	{
		// Auto rotation adds rotationSpeed degrees per second to the yaw; for example, 20 at 60
		// fps adds about 0.33 degrees a frame.
		if(!blockRotation)
		{
			Vector3 tempVector = garageCamera.transform.localRotation.eulerAngles;
			tempVector.y += rotationSpeed * Time.deltaTime;
			Quaternion tempQuaternion = garageCamera.transform.localRotation;
			tempQuaternion.eulerAngles = tempVector;
			garageCamera.transform.localRotation = tempQuaternion;
		}
	}
	
	public void Show()
	{
		garageCamera.SetActive (true);
	}
	
	public void Close()
	{
		garageCamera.SetActive (false);
		if (carModel)
		{
			Destroy (carModel);
		}
	}
	
	public void SetCar(string prefabName)
	{
		if (carModel)
		{
			Destroy (carModel);
		}
		carModel = Object.Instantiate (GamePrefabHolder.instance.GetCar(prefabName, true));
		carModel.transform.parent = carHolder.transform;
		carModel.transform.localPosition = new Vector3 (0,-0.088f,0);
		carModel.transform.localRotation = Quaternion.Euler(0f,0f,0f);
		carModel.transform.localScale = Vector3.one;
		LayerHelper.SetLayerRecursively(carModel, GARAGE_LAYER);
	}
	
	public void TouchDown()
	{
		blockRotation = true;
		pointerPosition = Input.mousePosition;
	}
	
	public void TouchUp()
	{
		blockRotation = false;
	}
	
	public void TouchDrag()
	{
		Vector3 tempMousePosition = Input.mousePosition;
		
		// Only horizontal movement counts, measured from the last drag or touch down; a 50 pixel
		// move with sensitivity 0.2 turns the camera by 10 degrees.
		float tempAmount = tempMousePosition.x - pointerPosition.x;
		
		Vector3 tempVector = garageCamera.transform.localRotation.eulerAngles;
		tempVector.y += tempAmount * swipeSensitivity;
		Quaternion tempQuaternion = garageCamera.transform.localRotation;
		tempQuaternion.eulerAngles = tempVector;
		garageCamera.transform.localRotation = tempQuaternion;
		
		pointerPosition = tempMousePosition;
	}
}
