// Stand-in for the device (the phone): vibration is written as a line on the console.
namespace UnityEngine;

public static class Handheld
{
    public static void Vibrate() => System.Console.WriteLine("Handheld: vibrate");
}
