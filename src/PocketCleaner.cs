/*
 * Holds the player-tunable values that the game component reads, saves them through ModSettings,
 * and draws the options window that edits them in place. The mod constructor loads them into a
 * static field, and every scan reads that field.
 */
using UnityEngine;
using Verse;

namespace PocketCleaner
{
    public class PocketCleanerSettings : ModSettings
    {
        public float scanIntervalHours = 2f;
        public bool showNoStorageWarnings = true;
        public int minStackSize = 1;
        public bool onlyWhenIdle = false;

        /// <summary>
        /// The defaults here repeat the field initialisers and the Reset values, so all three must
        /// change together.
        /// </summary>
        public override void ExposeData()
        {
            Scribe_Values.Look(ref scanIntervalHours, "scanIntervalHours", 2f);
            Scribe_Values.Look(ref showNoStorageWarnings, "showNoStorageWarnings", true);
            Scribe_Values.Look(ref minStackSize, "minStackSize", 1);
            Scribe_Values.Look(ref onlyWhenIdle, "onlyWhenIdle", false);
        }
    }

    public class PocketCleanerMod : Mod
    {
        public static PocketCleanerSettings Settings;

        public PocketCleanerMod(ModContentPack content) : base(content)
        {
            // Fills the static instance with the saved values, or with the defaults when none are
            // saved.
            Settings = GetSettings<PocketCleanerSettings>();
        }

        public override string SettingsCategory() => "Pocket Cleaner";

        public override void DoSettingsWindowContents(Rect inRect)
        {
            var listing = new Listing_Standard();
            listing.Begin(inRect);
            listing.Label($"Scan interval: {Settings.scanIntervalHours:F1} hr");
            // Snaps the slider value to half-hour steps: 3.3 becomes Round(6.6) / 2 = 3.5.
            Settings.scanIntervalHours = Mathf.Round(listing.Slider(Settings.scanIntervalHours, 0.5f, 24f) * 2f) / 2f;
            listing.Gap(8f);
            listing.Label($"Min stack: {Settings.minStackSize}");
            // The cast truncates, so a slider value of 7.9 stores 7.
            Settings.minStackSize = (int)listing.Slider(Settings.minStackSize, 1f, 50f);
            listing.Gap(8f);
            listing.CheckboxLabeled("Only when idle", ref Settings.onlyWhenIdle);
            listing.CheckboxLabeled("Show 'no storage' warnings", ref Settings.showNoStorageWarnings);
            listing.Gap(16f);
            // Restores the same defaults as the field initialisers.
            if (listing.ButtonText("Reset", null, 0.25f))
            {
                Settings.scanIntervalHours = 2f;
                Settings.showNoStorageWarnings = true;
                Settings.minStackSize = 1;
                Settings.onlyWhenIdle = false;
            }
            listing.End();
        }
    }
}
