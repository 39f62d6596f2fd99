using UnityEngine;

/// <summary>
/// Inspector attribute for drawing a bool as a button; colorPressed is the pressed tint, white by
/// default.
/// </summary>
public class BoolButtonAttribute : PropertyAttribute
{
    // Drawing a button for a boolean variable in the inspector instead of the normal checkbox.
    // Used mainly for debug-only variables like resetting a trigger, or freezing time.
    public Color colorPressed;
    public BoolButtonAttribute(float r, float g, float b, float a)
    {
        colorPressed.r = r;
        colorPressed.g = g;
        colorPressed.b = b;
        colorPressed.a = a;
    }
    public BoolButtonAttribute() { colorPressed = Color.white; }
}
