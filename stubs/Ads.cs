// Stand-in for the ad service: there is no ad network here, so Init does nothing.
public static class Ads
{
    public static void Init()
    {
    }
}
