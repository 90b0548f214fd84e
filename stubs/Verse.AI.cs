// A plain stand-in for the game's Verse.AI namespace, only what the mod calls; the real game replaces it.
namespace Verse.AI;

public enum JobCondition { None, InterruptForced }
public class Job { public JobDef def; public JobCondition endCondition; }
public static class JobMaker { public static Job MakeJob(JobDef def) => new() { def = def }; }

public class Pawn_JobTracker
{
    public Job curJob;
    // Ends the current job with the given condition and makes the new job current.
    public void StartJob(Job newJob, JobCondition lastJobEndCondition) { if (curJob != null) curJob.endCondition = lastJobEndCondition; curJob = newJob; }
}
