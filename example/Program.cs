// Plays the game's part: starts the mod, ticks its game component, saves and loads it, and opens the
// settings window. Its files go into a temporary folder.
#:project ../PocketCleaner.csproj
#:property NoWarn=NU1702
using PocketCleaner;
using RimWorld;
using Verse;

Mod.ConfigFolder = Directory.CreateTempSubdirectory().FullName;
var mod = new PocketCleanerMod(new ModContentPack());
ThingDef steel = new() { label = "steel" }, jade = new() { label = "jade" }, beer = new() { label = "beer", IsDrug = true };
var map = new Map { haulDestinations = { new StorageArea { allowedDefs = { steel, beer } } } };
var component = new GameComponent_PocketCleaner(new Game { Maps = { map } });
Pawn ann = new() { name = "Ann", Map = map }, bob = new() { name = "Bob", Map = map };
map.mapPawns.FreeColonistsSpawned.AddRange(new[] { ann, bob });
bob.inventory.innerContainer.AddRange(new[] { beer, jade, jade }.Select(def => new Thing { def = def }));

// Ann picks up steel every 5000 ticks; the game ends her job at once, the steel stored. Bob keeps his
// beer, a drug. After tick 60000 the game saves and loads the component.
string save = Path.Combine(Mod.ConfigFolder, "game.xml");
for (int tick = 0; tick <= 65000; tick++)
{
    if (tick == 60001)
    {
        Scribe.Save(component, save);
        Scribe.Load(component = new GameComponent_PocketCleaner(Find.Game), save);
        Console.WriteLine("Saved and loaded: the next scan stays at 65000, Bob's warning cools down");
    }
    if (tick % 5000 == 0) ann.inventory.innerContainer.Add(new Thing { def = steel });
    Find.TickManager.TicksGame = tick;
    component.GameComponentTick();
    if (ann.CurJob is not { } job) continue;
    Console.WriteLine($"tick {tick}: Ann {job.def.defName}, Bob {bob.CurJob?.def.defName ?? "no job"}");
    (ann.jobs.curJob, ann.inventory.innerContainer) = (null, new());
}

Console.WriteLine($"== {mod.SettingsCategory()}: opened, dragged to 3.3 and 7.9, Only when idle clicked ==");
mod.DoSettingsWindowContents(default);
(Listing_Standard.SliderDrags[0], Listing_Standard.SliderDrags[1]) = (3.3f, 7.9f);
Listing_Standard.Clicks.Add("Only when idle");
for (int draw = 0; draw < 2; draw++) mod.DoSettingsWindowContents(default);
mod.WriteSettings();
mod = new PocketCleanerMod(new ModContentPack());
Console.WriteLine($"== Closed; next start loads {PocketCleanerMod.Settings.scanIntervalHours} hr; Reset clicked ==");
Listing_Standard.Clicks.Add("Reset");
for (int draw = 0; draw < 2; draw++) mod.DoSettingsWindowContents(default);
Directory.Delete(Mod.ConfigFolder, true);
