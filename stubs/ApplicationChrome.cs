// Stand-in for the Android system bars plug-in (ApplicationChrome): there are no bars here, so
// applyUIStates prints the states it would apply.
using System;

public static class ApplicationChrome
{
    public enum States { Visible, Hidden }

    public static bool dimmed;
    public static States statusBarState;
    public static States navigationBarState;

    public static void applyUIStates()
    {
        Console.WriteLine(string.Format("system bars: status {0}, navigation {1}, dimmed {2}", statusBarState, navigationBarState, dimmed));
    }
}
