// A plain stand-in for the game's RimWorld namespace, only what the mod calls; the real game replaces it.
using Verse;

namespace RimWorld;

public class Faction { }
public class Apparel : Thing { }
public static class GenDate { public const int TicksPerHour = 2500; }
public static class MessageTypeDefOf { public static MessageTypeDef CautionInput = new() { defName = "CautionInput" }; }

public static class JobDefOf
{
    public static JobDef HaulToCell = new() { defName = "HaulToCell" }, HaulToContainer = new() { defName = "HaulToContainer" },
        UnloadInventory = new() { defName = "UnloadInventory" };
}

public enum StoragePriority { Unstored, Normal }
public interface IHaulDestination { IntVec3 Position { get; } StoragePriority Priority { get; } bool Accepts(Thing t); }

// A storage area on a map that accepts things of the listed defs.
public class StorageArea : IHaulDestination
{
    public IntVec3 Position { get; set; }
    public StoragePriority Priority { get; set; } = StoragePriority.Normal;
    public List<ThingDef> allowedDefs = new();
    public bool Accepts(Thing t) => allowedDefs.Contains(t.def);
}

public static class StoreUtility
{
    // Finds the map's highest-priority storage above currentPriority that accepts t.
    public static bool TryFindBestBetterStorageFor(Thing t, Pawn carrier, Map map, StoragePriority currentPriority,
        Faction faction, out IntVec3 foundCell, out IHaulDestination haulDestination, bool needAccurateResult)
    {
        haulDestination = map.haulDestinations.Where(d => d.Priority > currentPriority && d.Accepts(t)).OrderByDescending(d => d.Priority).FirstOrDefault();
        foundCell = haulDestination?.Position ?? default;
        return haulDestination != null;
    }
}
