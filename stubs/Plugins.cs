// Plain stand-ins for two plug-ins outside Unity that NitroController drives: NGUI's UISlider and
// the Easyflow motion-blur camera effect. Each only holds the value that the scripts set.
public class UISlider : UnityEngine.MonoBehaviour
{
    public float sliderValue = 1.0f;
}

public class Easyflow : UnityEngine.MonoBehaviour
{
    public float MotionScale = 0.0f;
}
