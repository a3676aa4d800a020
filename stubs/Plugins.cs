// Plain stand-ins for NGUI's UISlider and the Easyflow motion-blur effect, holding one value each.
public class UISlider : UnityEngine.MonoBehaviour
{
    public float sliderValue = 1.0f;
}

public class Easyflow : UnityEngine.MonoBehaviour
{
    public float MotionScale = 0.0f;
}
