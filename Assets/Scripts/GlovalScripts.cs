/// <summary>
/// Values shared between scripts: the flight mode flags and the player's input and height.
/// </summary>
public class GlovalScripts
{
    public static bool gv_auto_mode_flag;
    public static bool gv_zoom_flag;
    public static float inp_X;
    public static float inp_Y;
    public static float player_height_val;
}
