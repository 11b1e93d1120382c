// Stand-in for the on-screen joystick package (ETCInput): each axis reads what the host set for it.
using System.Collections.Generic;

public static class ETCInput
{
    static Dictionary<string, float> s_Axes = new Dictionary<string, float>();

    public static float GetAxis(string axisName) => s_Axes.TryGetValue(axisName, out float value) ? value : 0;

    public static void SetAxis(string axisName, float value) => s_Axes[axisName] = value;
}
