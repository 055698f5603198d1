/*
 * Turns a touch-dragged wheel widget into a steering value from -1 to 1. OnPress stores the
 * widget's screen centre and the starting touch angle. OnDrag accumulates angle changes and
 * rotates the widget. After release, Update spins the wheel back to zero.
 */
using UnityEngine;

public class CarSteeringWheel : MonoBehaviour 
{
	
	public float wheelAngleMax = 500;
	public float speedRotateBack = 1000;
	public Camera camera;
	public float wheelAngleScaledToOne = 0;
	
	UIWidget uiWidget;
    Vector3 wheelCenter;
    float wheelAngle = 0;
    float wheelOldAngle = 0;
    bool isReset = false;
    bool isPressed = false;

	void Start () 
	{
	
		uiWidget = GetComponent<UIWidget>();
	
	}
	
	void Update () 
	{
        if(!isPressed && !isReset)
        {
            resetWheel();
        }
	}
	
	void OnPress( bool isPressed)
	{

        wheelCenter = camera.WorldToScreenPoint(uiWidget.worldCenter);
		this.log("Widget Center: " + wheelCenter.ToString());	
		    
        this.isPressed = isPressed;
        wheelOldAngle = Vector2.Angle(Vector2.up, new Vector3(UICamera.lastTouchPosition.x - wheelCenter.x, UICamera.lastTouchPosition.y - wheelCenter.y, 0));
		isReset = false;
	}
	
	void OnDrag( Vector2 delta)
	{
        if (isPressed)
        {
            doSteeringCalculations();
            doSteeringWidgetRotation();
        }
	}
	
	
	
    void doSteeringCalculations()
    {
        float angle = Vector2.Angle(Vector2.up, new Vector3(UICamera.lastTouchPosition.x - wheelCenter.x, UICamera.lastTouchPosition.y - wheelCenter.y, 0));

        // Vector2.Angle is unsigned, so the touch's side of the centre picks the sign. Touches
        // within 10 pixels of the centre change nothing, but wheelOldAngle still updates, so
        // moving out of that zone causes no jump.
        if (Vector2.Distance(new Vector2(UICamera.lastTouchPosition.x, UICamera.lastTouchPosition.y), new Vector2(wheelCenter.x, wheelCenter.y)) > 10)
        {

            // Example: a touch right of centre moving from 30 to 50 degrees subtracts 20, giving
            // -20. The widget turns clockwise and the scaled value is 20/500 = 0.04.
            if (UICamera.lastTouchPosition.x > wheelCenter.x)
            {
                wheelAngle -= angle - wheelOldAngle;
            }
            else
            {
                wheelAngle += angle - wheelOldAngle;
            }
        }
        if (wheelAngle > wheelAngleMax)
        {
            wheelAngle = wheelAngleMax;

        }
        else if (wheelAngle < -wheelAngleMax)
        {
            wheelAngle = -wheelAngleMax;
        }

        wheelOldAngle = angle;

        this.log("Wheel Angle: " + wheelAngle);
    }

    void doSteeringWidgetRotation()
    {
        transform.rotation = Quaternion.Euler(0, 0, wheelAngle);
		if(wheelAngle != 0)
			wheelAngleScaledToOne = -wheelAngle/wheelAngleMax;
		else
			wheelAngleScaledToOne = 0f;
        this.log("Wheel Angle Scale To One: " + wheelAngleScaledToOne);
    }

    void resetWheel()
    {

        if (!Mathf.Approximately(0f, wheelAngle))
        {
            this.log("Resetting wheel angle: " + wheelAngle);
            doSteeringWidgetRotation();
            // Example: at angle 100, speed 1000 and 0.016 s frames, the wheel steps back 16
            // degrees per frame. Once a step exceeds the remaining angle, the angle snaps to 0,
            // and the next frame sets isReset so resetting stops.
            float angleToRotateBack = speedRotateBack * Time.deltaTime;
            if (Mathf.Abs(angleToRotateBack) > Mathf.Abs(wheelAngle))
            {
                wheelAngle = 0;
                return;
            }
            if (wheelAngle > 0)
            {
                wheelAngle -= angleToRotateBack;
            }
            else
            {
                wheelAngle += angleToRotateBack;
            }


        }
        else
        {
            wheelAngle = 0;
            wheelAngleScaledToOne = 0;
            doSteeringWidgetRotation();
            isReset = true;
        }
    }
	
	/// <summary>
	/// Clears the state without rotating the widget; the next Update's resetWheel rotates it to
	/// zero.
	/// </summary>
	public void reset()
	{
		wheelAngleScaledToOne = 0;
        wheelAngle = 0;
        wheelOldAngle = 0;
		isReset = false;
		isPressed = false;
	}
	
	
	private void log(string info)
    {
    }
}
