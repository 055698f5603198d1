/*
 * Adds a sense of speed to the vehicle camera each frame. The car's absolute speed is smoothed and
 * mapped to a field of view between minFOV and maxFOV, with random jitter near the top. The
 * normalized FOV then pulls the camera closer and changes its angle, and height follows the
 * camera's pitch. Distance, angle and height are read once in Start, and every change is an offset
 * from those values.
 */
using UnityEngine;

[RequireComponent (typeof (VehicleCamera))]
public class SpeedFeedback : MonoBehaviour {
	
	private CarLogic _carLogic;
	private VehicleCamera _vehicleCamera;
	
	private float actualSpeed;
	private float actualFOV;
	
	public float minFOV = 60;
	public float maxFOV = 100;
	
	[Range (0.01f, 0.99f)]
	public float smoothness = 0.9f;
	
	[Range (0.01f, 10)]
	public float maxDollyDistance = 1;
	
	[Range (-5, 5)]
	public float maxDollyAngle = 1;
	
	[Range (0, 2.0f)]
	public float verticalShaking = 0.2f;
	
	[Range (0, 2.0f)]
	public float fovShaking = 0.2f;
	
	[Range (0.01f, 0.99f)]
	public float fovShakingUmbral = 0.8f;
	
	public float baseSpeed = 2.5f;
	
	[Range (2, 10000)]
	public float speedInterpolation = 2;
	
	private float originalDistance;
	private float originalAngle;
	private float originalHeight;
	private float oldSpeed = -1;
	
	
	private void Start () {
		
		_carLogic = Manager.Instance.gameLogic.currentCar.GetComponent <CarLogic> ();
		
		_vehicleCamera = GetComponent <VehicleCamera> ();
		
		originalDistance = _vehicleCamera.distance;
		originalAngle = _vehicleCamera.xAngle;
		originalHeight = _vehicleCamera.height;
	}
	
	private void Update () {
		if ( _carLogic == null ) {
			_carLogic = Manager.Instance.gameLogic.currentCar.GetComponent <CarLogic> ();
			if ( _carLogic == null ) {
				return;
			}
		}

		// Moves 1/speedInterpolation of the way to the new speed each frame. With 2, a jump from 0
		// to 10 m/s reads 5, then 7.5, then 8.75.
		actualSpeed += ( Mathf.Abs ( _carLogic.speedInMetersPerSec ) - actualSpeed ) / speedInterpolation;

		// Lerp of FOV
		actualFOV = minFOV * smoothness + minFOV * ( 1 - smoothness ) * ( actualSpeed / baseSpeed );

		// Valor añadido para aumentar la sensacion de velocidad si el FOV es muy alto
		actualFOV = Mathf.Clamp ( actualFOV, minFOV, maxFOV );

		// Jitter is added after the clamp, so the final FOV can move up to fovShaking past maxFOV.
		// With the defaults the threshold is 0.8 × 100 = 80.
		if ( actualFOV >= maxFOV * fovShakingUmbral ) {
			actualFOV += Random.Range ( -fovShaking, fovShaking );
		}

		// Dolly In
		_vehicleCamera.distance = originalDistance + ( -maxDollyDistance * ( ( actualFOV - minFOV ) / ( maxFOV - minFOV ) ) );

		// Subida camara
		_vehicleCamera.height = originalHeight - verticalShaking + ( transform.eulerAngles.x / _vehicleCamera.xAngle ) * verticalShaking;
		_vehicleCamera.height = Mathf.Clamp ( _vehicleCamera.height, 0, ( originalHeight + verticalShaking ) );

		// Curva camara
		_vehicleCamera.xAngle = originalAngle + ( maxDollyAngle * ( ( actualFOV - minFOV ) / ( maxFOV - minFOV ) ) );

		// Lerp of the FOV
		camera.fieldOfView = actualFOV;
	}
}
