/*
 * Turns drags on this UI element into camera-axis input on the Controller. A press inside the
 * circular shooting button starts shooting, and lifting the finger stops both. Update and every
 * pointer handler return at once while the controller is in OT7 mode.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InputDrag : MonoBehaviour, IDragHandler,IPointerUpHandler, IPointerDownHandler {

    private Controller controller;

	public float screenSensitivityFactor = 0.1f;
    public float screenSensitivityAimFactor = 0.05f;
    Vector2 oldPos;
    Vector2 deltaPos;
    Vector2 oldDeltaPos;

    public RectTransform shootingButton;
    private Circle2D shootingButtonCircle;
    
    // Use this for initialization
    void Start ()
    {
        controller = FindObjectOfType<Controller>();
        // The circle is captured once from the button's position and half its width, so later
        // moves or resizes of the button are not reflected.
        shootingButtonCircle = new Circle2D(shootingButton.position, shootingButton.sizeDelta.x / 2);

        
    }
	
	// Update is called once per frame
	void Update () {
        if (controller.inputMode == Controller.InputMode.OT7)
            return;
        // OnDrag does not fire when the finger stays still, so no delta since last frame sets the
        // camera axis back to zero.
        if (deltaPos == Vector2.zero)
        {
            controller.SetCamAxis(Vector2.zero);
        }
        // Clearing deltaPos after the check means a frame with no OnDrag leaves it at zero for the
        // next frame's check.
        deltaPos = Vector2.zero;
	}
    public void OnDrag(PointerEventData ped)
    {
        if (controller.inputMode == Controller.InputMode.OT7)
            return;
        Vector2 newPos = ped.position;
        deltaPos = newPos - oldPos;
        // With the default factors, a 20-pixel drag moves the axis by 2 normally and by 1 while
        // shooting.
        float sensitivity = !controller.isShooting() ? screenSensitivityFactor : screenSensitivityAimFactor; 
        controller.SetCamAxis(deltaPos * sensitivity);
        oldPos = newPos;
    }
    public void OnPointerDown(PointerEventData ped)
    {
        if (controller.inputMode == Controller.InputMode.OT7)
            return;

        if (shootingButtonCircle.Contains(ped.position))
        {
            controller.SetShooting(true);
            print("hit");
        }
        else
        {
            controller.SetShooting(false);
        }
        // Starting from the press point keeps the first drag delta from jumping across from where
        // the previous touch ended.
        oldPos = ped.position;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (controller.inputMode == Controller.InputMode.OT7)
            return;
        controller.SetCamAxis(Vector2.zero);
        controller.SetShooting(false);
    }
}
