// A plain stand-in for the engine's UnityEngine types that the mod calls; the real engine replaces it.
namespace UnityEngine;

public struct Rect { }

public static class Mathf
{
    public static int Max(int a, int b) => Math.Max(a, b);
    public static float Round(float f) => (float)Math.Round(f);
}
