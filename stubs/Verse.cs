// A plain stand-in for the game's Verse namespace, only what the mod calls; the real game replaces it.
using System.Globalization;
using System.Xml.Linq;
using RimWorld;
using UnityEngine;
using Verse.AI;

namespace Verse;

/// <summary>
/// Writes every value, even one equal to defaultValue, unlike the game's Scribe_Values.Look, which
/// leaves such a value out of the save unless forceSave is set.
/// </summary>
public interface IExposable { void ExposeData(); }
public class Def { public string defName, label; }
public class ThingCategoryDef : Def { }
public class JobDef : Def { }
public class MessageTypeDef : Def { }
public struct IntVec3 { }
public class ThingDef : Def { public List<ThingCategoryDef> thingCategories; public bool IsDrug, IsIngestible, IsWeapon; }

public class Thing
{
    static int nextId;
    public ThingDef def;
    public int stackCount = 1, thingIDNumber = nextId++;
    public virtual string LabelShort => def.label;
}

public class Pawn : Thing
{
    public string name;
    public Map Map;
    public Faction Faction;
    public bool Downed, InMentalState, Drafted;
    public Pawn_InventoryTracker inventory = new();
    public Pawn_JobTracker jobs = new();
    public Job CurJob => jobs.curJob;
    public override string LabelShort => name;
}

public class Pawn_InventoryTracker { public List<Thing> innerContainer = new(); }
public class MapPawns { public List<Pawn> FreeColonistsSpawned = new(); }
public class TickManager { public int TicksGame; }
public class Map { public MapPawns mapPawns = new(); public List<StorageArea> haulDestinations = new(); }
public class Game { public TickManager tickManager = new(); public List<Map> Maps = new(); public Game() => Find.Game = this; }

public static class Find { public static Game Game; public static TickManager TickManager => Game.tickManager; public static List<Map> Maps => Game.Maps; }

public abstract class GameComponent : IExposable { public virtual void GameComponentTick() { } public virtual void ExposeData() { } }
public abstract class ModSettings : IExposable { public virtual void ExposeData() { } }
public class ModContentPack { }

/// <summary>
/// Prints the text to the console, tagged with the def's name, where the game shows it as an
/// on-screen message; the tests read these lines back.
/// </summary>
public static class Messages { public static void Message(string text, Thing lookTarget, MessageTypeDef def, bool historical) => Console.WriteLine($"[{def.defName}] {text}"); }

public enum LookMode { Value }

// The save system: the host saves an exposable object to an XML file and loads one back.
public static class Scribe
{
    internal static bool saving;
    internal static XElement node;
    public static void Save(IExposable obj, string path) { (saving, node) = (true, new XElement("saved")); obj.ExposeData(); node.Save(path); }
    public static void Load(IExposable obj, string path) { (saving, node) = (false, XElement.Load(path)); obj.ExposeData(); }
}

public static class Scribe_Values
{
    public static void Look<T>(ref T value, string label, T defaultValue)
    {
        if (Scribe.saving) Scribe.node.Add(new XElement(label, value));
        else value = Scribe.node.Element(label) is { } e ? (T)Convert.ChangeType(e.Value, typeof(T), CultureInfo.InvariantCulture) : defaultValue;
    }
}

public static class Scribe_Collections
{
    public static void Look(ref Dictionary<int, int> dict, string label, LookMode keyLookMode, LookMode valueLookMode)
    {
        if (Scribe.saving) Scribe.node.Add(new XElement(label, dict.Select(p => new XElement("li", new XAttribute("key", p.Key), p.Value))));
        else dict = Scribe.node.Element(label)?.Elements("li").ToDictionary(e => (int)e.Attribute("key"), e => (int)e);
    }
}

public abstract class Mod
{
    public static string ConfigFolder; // set by the host
    ModSettings settings;
    protected Mod(ModContentPack content) { }
    string SettingsFile => Path.Combine(ConfigFolder, $"Mod_{GetType().Name}.xml");

    public T GetSettings<T>() where T : ModSettings, new()
    {
        if (settings == null && File.Exists(SettingsFile)) Scribe.Load(settings = new T(), SettingsFile);
        return (T)(settings ??= new T());
    }

    public void WriteSettings() => Scribe.Save(settings, SettingsFile);
    public abstract string SettingsCategory();
    public abstract void DoSettingsWindowContents(Rect inRect);
}

// Shows each row as a line of text; takes the host's input once: slider drags by place, clicks by label.
public class Listing_Standard
{
    public static Dictionary<int, float> SliderDrags = new();
    public static HashSet<string> Clicks = new();
    int slider;
    public void Begin(Rect rect) => slider = 0;
    public void End() { }
    public void Gap(float height) { }
    /// <summary>
    /// Prints the row to the console where the game draws it in the settings window.
    /// </summary>
    public void Label(string label) => Console.WriteLine(label);

    public float Slider(float value, float min, float max)
    {
        if (SliderDrags.TryGetValue(slider, out float dragged) && SliderDrags.Remove(slider)) value = Math.Max(min, Math.Min(max, dragged));
        Console.WriteLine($"  slider {slider++}: {value} ({min} to {max})");
        return value;
    }

    public void CheckboxLabeled(string label, ref bool checkOn) => Console.WriteLine($"[{((checkOn ^= Clicks.Remove(label)) ? "x" : " ")}] {label}");
    public bool ButtonText(string label, string highlightTag, float widthPct) { Console.WriteLine($"({label})"); return Clicks.Remove(label); }
}
