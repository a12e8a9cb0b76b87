// Stand-in for the Apsalar analytics plug-in: there is no analytics server here, so it prints each event.
using System;

public static class Apsalar
{
    public static void SendEvent(string name) { Console.WriteLine("analytics: " + name); }
}
