/*
 * Counts space presses made while canIpress reports something inside its trigger, and shows the
 * count on a slider that follows pos on screen. The count wraps to zero at 11, and PickUpObj
 * spawns a beer when it reads 9.
 */
using UnityEngine;
using UnityEngine.UI;

public class TmpMachacaButtons : MonoBehaviour
{
    public GameObject pos;
    Slider slide;
    public int buttonPresed;
    bool isButtonPresed;
    public MakeItemIteractible canIpress;

    // Start is called before the first frame update
    void Start()
    {
        slide = GetComponent<Slider>();
        slide.value = buttonPresed;
    }

    // Update is called once per frame
    void Update()
    {
        if (UnityEngine.InputSystem.Keyboard.current.spaceKey.wasPressedThisFrame && canIpress.entered)
        {
            buttonPresed++;
            slide.value = buttonPresed;
            if (buttonPresed == 11)
            {
                buttonPresed = 0;
                slide.value = buttonPresed;
            }
        }

        slide.transform.position = Camera.main.WorldToScreenPoint(pos.transform.position);
        
    }
}
