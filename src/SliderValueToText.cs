using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the slider's current value in this object's Text every frame.
/// </summary>
public class SliderValueToText : MonoBehaviour
{
    public Slider sliderUI;
    private Text textSliderValue;

    // Start is called before the first frame update
    void Start()
    {
        textSliderValue = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        ShowSliderValue();
    }

    public void ShowSliderValue()
    {
        string sliderMessage = "Slider value = " + sliderUI.value.ToString();
        textSliderValue.text = sliderMessage;
    }
}
