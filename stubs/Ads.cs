// Stand-in for the ad service: an ad counts as loaded unless the host or a test says otherwise;
// the ads shown are counted and each is written as a line on the console.
namespace UnityEngine.Advertisements;

public static class Advertisement
{
    public static bool loaded = true;
    public static int shownCount;

    public static bool IsReady() => loaded;

    public static void Show()
    {
        shownCount++;
        System.Console.WriteLine("Advertisement: ad shown");
    }
}
