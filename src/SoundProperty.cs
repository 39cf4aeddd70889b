/// <summary>
/// Global sound on/off flag shared by all scenes; it starts on.
/// </summary>
public static class SoundProperty
{
    public static bool isActive = true;

    public static void Activate() {
        isActive = true;
    }

    public static void InActivate() {
        isActive = false;
    }
}
