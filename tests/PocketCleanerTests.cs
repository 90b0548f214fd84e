/*
 * Tests drive the mod the way the game would. They capture the console, ticks and the settings
 * window, and check what the mod prints and which jobs it gives. Each test gets a fresh temporary
 * config folder, a new mod and a new component on one map. That map's only storage accepts steel,
 * so rock has nowhere to go. Tests add colonists through Colonist, then call TickAt and compare
 * the lines it returns.
 */
using PocketCleaner;
using RimWorld;
using Verse;
using Xunit;

// PocketCleanerMod.Settings, Find and the console are shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PocketCleanerTests : IDisposable
{
    readonly string folder = Directory.CreateTempSubdirectory().FullName;
    readonly StringWriter console = new();
    readonly ThingDef steel = new() { label = "steel" }, rock = new() { label = "rock" };
    readonly Map map = new();
    readonly PocketCleanerMod mod;
    GameComponent_PocketCleaner component;
    static PocketCleanerSettings Settings => PocketCleanerMod.Settings;

    public PocketCleanerTests()
    {
        Console.SetOut(console);
        Mod.ConfigFolder = folder;
        mod = new PocketCleanerMod(new ModContentPack());
        // Game's constructor sets Find.Game, so the component, TickAt and later reloads all use
        // this same game and its tick manager.
        component = new GameComponent_PocketCleaner(new Game { Maps = { map } });
        map.haulDestinations.Add(new StorageArea { allowedDefs = { steel } });
    }

    public void Dispose() => Directory.Delete(folder, true);

    Pawn Colonist(string name, params ThingDef[] items)
    {
        var pawn = new Pawn { name = name, Map = map };
        pawn.inventory.innerContainer.AddRange(items.Select(def => new Thing { def = def }));
        map.mapPawns.FreeColonistsSpawned.Add(pawn);
        return pawn;
    }

    string TickAt(int tick)
    {
        // Clears earlier output so the returned text holds only what this one tick printed,
        // trimmed; an empty string means the tick printed nothing.
        console.GetStringBuilder().Clear();
        Find.TickManager.TicksGame = tick;
        component.GameComponentTick();
        return console.ToString().Trim();
    }

    [Fact]
    public void ScanSendsColonistButNotADraftedOneToUnloadStorableItems()
    {
        // A raw resource passes before the type checks.
        (steel.IsIngestible, steel.thingCategories) = (true, new() { new ThingCategoryDef { defName = "ResourcesRaw" } });
        var pawn = Colonist("Ann", rock, steel);
        var drafted = Colonist("Bob", steel);
        drafted.Drafted = true;
        TickAt(0);
        Assert.Same(JobDefOf.UnloadYourInventory, pawn.CurJob.def);
        Assert.Null(drafted.CurJob);
    }

    /// <summary>
    /// With warnings on, a repeat at tick 59999 stays silent and one at 60000, a full
    /// GenDate.TicksPerDay later, warns again; with warnings off nothing is printed at either tick.
    /// </summary>
    [Theory, InlineData(true, 59999, false), InlineData(true, 60000, true), InlineData(false, 60000, false)]
    public void WarnsListingEachLabelOfItemsWithNoStorageAtOnceThenOnlyAfterADayAndNeverWhenOff(bool warnings, int later, bool warnsAgain)
    {
        Settings.showNoStorageWarnings = warnings;
        map.haulDestinations.Clear();
        var pawn = Colonist("Ann", rock, rock, steel);
        // Ann carries two rocks, but rock is expected only once in the list.
        Assert.Equal(warnings ? "[CautionInput] Ann has items with nowhere to store: rock, steel." : "", TickAt(0));
        Assert.Equal(warnsAgain, TickAt(later) != "");
        Assert.Null(pawn.CurJob);
    }

    [Fact]
    public void LoadedComponentKeepsTheNextScanAndEachColonistsCooldown()
    {
        Colonist("Ann", rock);
        TickAt(0);
        string file = Path.Combine(folder, "game.xml");
        Scribe.Save(component, file);
        // Find.Game still points at the game built in the constructor, so the reloaded component
        // sees the same map and colonists.
        Scribe.Load(component = new GameComponent_PocketCleaner(Find.Game), file);
        Colonist("Bob", rock);
        // Bob is added after the load, yet nothing is expected until tick 5000, while Ann, warned
        // at tick 0, is expected to stay silent.
        Assert.Empty(TickAt(4999));
        Assert.Equal("[CautionInput] Bob has items with nowhere to store: rock.", TickAt(5000));
    }

    [Fact]
    public void WindowStoresDraggedValuesSnappedAndTruncatedAndTheNextStartLoadsThem()
    {
        (Listing_Standard.SliderDrags[0], Listing_Standard.SliderDrags[1]) = (3.3f, 7.9f);
        Listing_Standard.Clicks.UnionWith(new[] { "Only when idle", "Show 'no storage' warnings" });
        mod.DoSettingsWindowContents(default);
        mod.WriteSettings();
        // Only the constructor's side effect is used: the new mod is expected to reload the static
        // Settings from the file just written.
        new PocketCleanerMod(new ModContentPack());
        // The drags 3.3 and 7.9 are expected back as 3.5 and 7. Each click toggles its checkbox
        // once, so warnings end up off and "only when idle" ends up on.
        Assert.Equal((3.5f, false, 7, true), (Settings.scanIntervalHours, Settings.showNoStorageWarnings, Settings.minStackSize, Settings.onlyWhenIdle));
    }
}
