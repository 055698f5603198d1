/*
 * Plays a camera along two spline followers, one moving the camera and one moving its target. Play
 * switches rendering from a given camera to this one, Stop switches back, and Update raises
 * finishCallbackEvent on every frame both followers sit at the spline end.
 */
using UnityEngine;

public class CircuitSplineMaster : MonoBehaviour
{
    public CurvyFollowSplineController cameraSplineController;
    public CurvyFollowSplineController cameraTargetSplineController;
    private Camera _camera;
    private Camera _cameraToSwitch;

    public event FinishCallback finishCallbackEvent;
   
    void OnEnable()
    {
        // The camera must live on the GameObject of cameraSplineController. It is disabled until
        // Play.
        _camera = cameraSplineController.GetComponent<Camera>();
        _camera.enabled = false;
    }
    
    void Update()
    {
        // Fires every frame while both followers stay finished, not only once.
        if(cameraSplineController.IsFinalized() && cameraTargetSplineController.IsFinalized())
        {
            if(finishCallbackEvent != null)
                finishCallbackEvent();
        }
    }

    //->
    public void Play(Camera cameraToSwitch)
    {
        // Stop uses this camera, so Play must be called before Stop.
        _cameraToSwitch = cameraToSwitch;
        cameraSplineController.Play();      
        cameraTargetSplineController.Play();   
        _cameraToSwitch.enabled = false;
        _camera.enabled = true;
    }
    
    //->
    public void Stop()
    {
        _cameraToSwitch.enabled = true;
        _camera.enabled = false;
        cameraSplineController.Stop();
        cameraTargetSplineController.Stop();        
    }

    //->
    public void DestroyAll()
    {
        // The camera shares a GameObject with cameraSplineController. Destroying the controllers
        // also destroys their splines in their OnDestroy.
        Destroy(_camera.gameObject);
        Destroy(cameraSplineController.gameObject);
        Destroy(cameraTargetSplineController.gameObject);
    }

    //->
    public void SetEnableAll(bool enable)
    {
        // Restart happens before the objects are toggled, so the followers are back at the spline
        // start when re-enabled.
        cameraSplineController.Restart();
        cameraTargetSplineController.Restart();

        _camera.gameObject.SetActive(enable);
        cameraSplineController.gameObject.SetActive(enable);
        cameraTargetSplineController.gameObject.SetActive(enable);
    }
}
