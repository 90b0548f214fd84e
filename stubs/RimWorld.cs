// A plain stand-in for the game's RimWorld namespace, only what the mod calls; the real game replaces it.
using Verse;

namespace RimWorld;

public class Faction { }
public class Apparel : Thing { }
public static class GenDate { public const int TicksPerHour = 2500, TicksPerDay = 60000; }
public static class MessageTypeDefOf { public static MessageTypeDef CautionInput = new() { defName = "CautionInput" }; }

public static class JobDefOf
{
    public static JobDef HaulToCell = new() { defName = "HaulToCell" }, HaulToContainer = new() { defName = "HaulToContainer" },
        UnloadInventory = new() { defName = "UnloadInventory" }, UnloadYourInventory = new() { defName = "UnloadYourInventory" };
}

public enum StoragePriority { Unstored, Normal }
public interface IHaulDestination { }

// A storage area on a map, at normal priority, that accepts things of the listed defs.
public class StorageArea : IHaulDestination { public IntVec3 Position; public List<ThingDef> allowedDefs = new(); }

public static class StoreUtility
{
    // Finds storage on the map that accepts t, when normal priority is above currentPriority.
    public static bool TryFindBestBetterStorageFor(Thing t, Pawn carrier, Map map, StoragePriority currentPriority,
        Faction faction, out IntVec3 foundCell, out IHaulDestination haulDestination, bool needAccurateResult)
    {
        var found = map.haulDestinations.FirstOrDefault(d => StoragePriority.Normal > currentPriority && d.allowedDefs.Contains(t.def));
        (foundCell, haulDestination) = (found?.Position ?? default, found);
        return found != null;
    }
}
