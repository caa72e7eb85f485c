// The start: builds the scene, then runs frames on typed commands until quit or the end of input.
using System;

public static class Program
{
    public static void Main()
    {
        Scene.Build();
        Commands.Wait(Commands.FrameTime);
        string line;
        while ((line = Console.ReadLine()) != null && Commands.Run(line, Console.Out)) { }
    }
}
