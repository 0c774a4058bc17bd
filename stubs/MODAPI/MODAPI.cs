// Stand-in for the memory-module lighting library MODAPI (a .NET assembly of the module maker),
// not the real library. It holds the modules that the run or test attaches to the board and keeps
// each module's lighting state as the calls set it; it drives no hardware.
using System.Collections.Generic;
using System.Drawing;

namespace MODAPI
{
    public enum PatternMode
    {
        STANDARD_PATTERNS,
        USERPATTERN,
    }

    /// <summary>One memory module and its lighting registers.</summary>
    public class Module
    {
        public bool HasLeds { get; set; }
        public PatternMode Mode { get; set; }
        public byte Pattern { get; set; }
        public Color Color { get; set; }
        public int Speed { get; set; }
        public int OnTime { get; set; }
        public int OffTime { get; set; }
    }

    /// <summary>The board: the modules it holds come from the run's or test's setup.</summary>
    public class Motherboard
    {
        public static Motherboard Instance { get; } = new Motherboard();

        public List<Module> Modules { get; } = new List<Module>();
    }
}

namespace MODAPI.Leds
{
    /// <summary>Lighting calls of the ENE Gen2 controller; ledIndex 0xFF means all LEDs.</summary>
    public static class Ddr4EneGen2
    {
        public static void SetPatternMode(List<Module> modules, PatternMode mode) => modules.ForEach(m => m.Mode = mode);

        public static void SetColor(List<Module> modules, byte ledIndex, Color color) => modules.ForEach(m => m.Color = color);

        public static void SetUserPattern(List<Module> modules, byte ledIndex, byte pattern) => modules.ForEach(m => m.Pattern = pattern);

        public static void SetStandardPattern(List<Module> modules, byte pattern) => modules.ForEach(m => m.Pattern = pattern);

        public static void SetSpeed(List<Module> modules, byte ledIndex, int speed, bool apply) => modules.ForEach(m => m.Speed = speed);

        public static void SetTiming(List<Module> modules, byte ledIndex, int onTime, int offTime) => modules.ForEach(m => { m.OnTime = onTime; m.OffTime = offTime; });
    }
}
