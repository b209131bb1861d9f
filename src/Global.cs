/// <summary>
/// References that the scripts of a scene publish for each other.
/// </summary>
public static class Global
{
    public static InputManager inputManager;
    public static SoundManager soundManager;
    public static CanvasRoot canvasRoot;
    public static HintController hintController;
    public static Levels levelScript;
}
