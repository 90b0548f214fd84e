/*
 * On a timer measured in game ticks, scans every spawned free colonist on each map. It picks the
 * inventory items that pass the stack-size and category filter. If any of those items has a better
 * storage spot, it starts a forced unload job. Items with no storage produce a warning, limited
 * per pawn by a tick dictionary. That dictionary is saved with the game along with the next scan
 * tick.
 */
using System.Collections.Generic;
using System.Linq;
using RimWorld;
using UnityEngine;
using Verse;
using Verse.AI;

namespace PocketCleaner
{
    public class GameComponent_PocketCleaner : GameComponent
    {
        private int nextCheckTick;
        /// <summary>
        /// The minimum gap between warnings for one pawn, in ticks, which is one in-game day.
        /// </summary>
        private const int NotifyCooldown = GenDate.TicksPerDay;
        /// <summary>
        /// Maps each pawn's thingIDNumber to the tick of its last no-storage warning.
        /// </summary>
        private Dictionary<int, int> lastNotifyTick = new Dictionary<int, int>();

        public GameComponent_PocketCleaner(Game game) { }

        public override void GameComponentTick()
        {
            int now = Find.TickManager.TicksGame;
            if (now < nextCheckTick) return;
            // Converts hours to ticks with GenDate.TicksPerHour and floors the result at 100
            // ticks, so a tiny setting cannot cause a scan on nearly every tick.
            nextCheckTick = now + Mathf.Max(100, (int)(PocketCleanerMod.Settings.scanIntervalHours * GenDate.TicksPerHour));

            foreach (var map in Find.Maps)
                foreach (var pawn in map.mapPawns.FreeColonistsSpawned)
                    TryCleanPockets(pawn, now);
        }

        private void TryCleanPockets(Pawn pawn, int currentTick)
        {
            if (pawn.inventory == null || pawn.inventory.innerContainer.Count == 0
                || pawn.Downed || pawn.InMentalState || pawn.Drafted || IsActivelyHauling(pawn))
                return;
            if (PocketCleanerMod.Settings.onlyWhenIdle && pawn.CurJob != null)
                return;

            List<Thing> toHaul = null, noStorage = null;
            // Loops over a copy of the container rather than the live collection.
            foreach (Thing item in pawn.inventory.innerContainer.ToList())
            {
                if (!ShouldHaul(item)) continue;
                // Passing Unstored as the current priority makes any valid storage count as
                // better; the out values are thrown away because only whether storage exists
                // matters.
                if (StoreUtility.TryFindBestBetterStorageFor(item, pawn, pawn.Map,
                    StoragePriority.Unstored, pawn.Faction, out _, out _, true))
                    (toHaul ?? (toHaul = new List<Thing>())).Add(item);
                else
                    (noStorage ?? (noStorage = new List<Thing>())).Add(item);
            }

            if (toHaul != null)
                pawn.jobs.StartJob(JobMaker.MakeJob(JobDefOf.UnloadYourInventory), JobCondition.InterruptForced);

            if (noStorage != null && PocketCleanerMod.Settings.showNoStorageWarnings)
            {
                int id = pawn.thingIDNumber;
                // A pawn not yet in the dictionary is warned at once; otherwise a full day must
                // pass, so a warning at tick 10000 blocks the next one until tick 70000.
                if (!lastNotifyTick.TryGetValue(id, out int lastTick) || currentTick - lastTick >= NotifyCooldown)
                {
                    lastNotifyTick[id] = currentTick;
                    // Distinct merges repeated labels into one entry.
                    Messages.Message($"{pawn.LabelShort} has items with nowhere to store: {string.Join(", ", noStorage.Select(t => t.LabelShort).Distinct())}.",
                        pawn, MessageTypeDefOf.CautionInput, false);
                }
            }
        }

        private static bool IsActivelyHauling(Pawn pawn)
        {
            if (pawn.CurJob == null) return false;
            var d = pawn.CurJob.def;
            return d == JobDefOf.HaulToCell || d == JobDefOf.HaulToContainer || d == JobDefOf.UnloadInventory || d == JobDefOf.UnloadYourInventory
                || d.defName == "CarryToCell" || d.defName == "CarryToPrisonerBed" || d.defName == "CarryToSickbed";
        }

        private static bool ShouldHaul(Thing item)
        {
            if (item?.def == null || item.stackCount < PocketCleanerMod.Settings.minStackSize) return false;
            if (item.def.thingCategories != null)
            {
                // The first ResourcesRaw or Medicine category decides the result before the type
                // checks below run.
                foreach (var cat in item.def.thingCategories)
                {
                    if (cat.defName == "ResourcesRaw") return true;
                    if (cat.defName == "Medicine") return false;
                }
            }
            // Any other item is hauled only if it is not a drug, ingestible, apparel or weapon.
            return !item.def.IsDrug && !item.def.IsIngestible && item is not Apparel && !item.def.IsWeapon;
        }

        public override void ExposeData()
        {
            base.ExposeData();
            Scribe_Values.Look(ref nextCheckTick, "nextCheckTick", 0);
            Scribe_Collections.Look(ref lastNotifyTick, "lastNotifyTick", LookMode.Value, LookMode.Value);
            // Recreates the dictionary if it comes back null after loading.
            lastNotifyTick ??= new Dictionary<int, int>();
        }
    }
}
