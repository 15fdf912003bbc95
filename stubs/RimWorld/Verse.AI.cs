// Stand-in for RimWorld's Verse.AI: jobs and their toils, reservations and the reach of a pawn.

namespace Verse.AI
{
public enum TargetIndex { A }
public enum PathEndMode { InteractionCell }
public enum Danger { Deadly }
public enum ToilCompleteMode { Instant, Delay }
public class Job(JobDef def, Thing targetA) { public JobDef def = def; public Thing targetA = targetA; }
public class Toil
{
	public Pawn actor;
	public Action initAction;
	public ToilCompleteMode defaultCompleteMode;
	public int defaultDuration;
	internal List<Action> finishActions = new();
	internal List<Func<bool>> failConditions = new();
	public void AddFinishAction(Action newAct) => finishActions.Add(newAct);
}
public static class ToilFailConditions { public static Toil FailOn(this Toil f, Func<bool> condition) { f.failConditions.Add(condition); return f; } }
/// <summary>
/// Attaches no effecter and returns the toil unchanged, unlike RimWorld.
/// </summary>
public static class ToilEffects { public static Toil WithEffect(this Toil toil, EffecterDef effectDef, TargetIndex ind) => toil; }
public abstract class JobDriver
{
	public Pawn pawn;
	IEnumerator<Toil> toils;
	int ticksLeft;
	protected abstract IEnumerable<Toil> MakeNewToils();
	bool Failed => toils.Current.failConditions.Any(f => f());
	internal void Start() { toils = MakeNewToils().GetEnumerator(); ReadyForNextToil(); }
	void ReadyForNextToil()
	{
		while (toils.MoveNext())
		{
			var toil = toils.Current;
			toil.actor = pawn;
			if (Failed) break;
			toil.initAction?.Invoke();
			if (toil.defaultCompleteMode == ToilCompleteMode.Delay) { ticksLeft = toil.defaultDuration; return; }
			toil.finishActions.ForEach(a => a());
		}
		pawn.jobs.EndCurrentJob();
	}
	internal void DriverTick()
	{
		if (Failed) pawn.jobs.EndCurrentJob();
		else if (--ticksLeft <= 0) { toils.Current.finishActions.ForEach(a => a()); ReadyForNextToil(); }
	}
}
public class Pawn_JobTracker(Pawn pawn)
{
	public Job curJob;
	JobDriver curDriver;
	public Queue<Job> jobQueue = new();
	public void StopAll(bool ifLayingKeepLaying) => EndCurrentJob();
	internal void EndCurrentJob()
	{
		(curJob, curDriver) = (null, null);
		foreach (var r in Find.Map.reservations.Where(r => r.Value == pawn).ToList()) Find.Map.reservations.Remove(r.Key);
	}
	public void JobTrackerTick()
	{
		if (curDriver != null) curDriver.DriverTick();
		else if (jobQueue.TryDequeue(out curJob))
		{
			curDriver = (JobDriver)Activator.CreateInstance(curJob.def.driverClass);
			curDriver.pawn = pawn;
			curDriver.Start();
		}
	}
}
public class Pawn_PathFollower { public void StopDead() { } }
public static class Toils_Goto
{
	public static Toil GotoThing(TargetIndex ind, PathEndMode peMode)
	{
		var toil = new Toil();
		// Moves the pawn at once, in the toil's start, to a reachable cell beside the target;
		// RimWorld's toil walks a path there over many ticks.
		toil.initAction = () => toil.actor.Position = toil.actor.CellNextTo(toil.actor.jobs.curJob.targetA).Value;
		return toil.FailOn(() => toil.actor.CellNextTo(toil.actor.jobs.curJob.targetA) == null);
	}
}
public static class ReservationUtility
{
	/// <summary>
	/// maxPawns is ignored, so only one pawn holds a thing; RimWorld lets up to maxPawns reserve
	/// it.
	/// </summary>
	public static bool CanReserve(this Pawn p, Thing target, int maxPawns) => Find.Map.reservations.GetValueOrDefault(target, p) == p;
	public static void Reserve(this Pawn p, Thing target, int maxPawns) => Find.Map.reservations[target] = p;
}
public static class ReachabilityUtility
{
	public static bool CanReach(this Pawn pawn, Thing dest, PathEndMode peMode, Danger maxDanger, bool canBash) => pawn.CellNextTo(dest) != null;
	// A search over passable cells for a cell beside the thing.
	internal static IntVec3? CellNextTo(this Pawn pawn, Thing dest)
	{
		var open = new Queue<IntVec3>([pawn.Position]);
		var seen = new HashSet<IntVec3>(open);
		while (open.TryDequeue(out var c))
		{
			var adjacent = GenAdjFast.AdjacentCells8Way(c);
			if (adjacent.Contains(dest.Position)) return c;
			foreach (var next in adjacent)
				if (next.InBounds() && Find.ThingGrid.ThingsAt(next).All(t => t.def.passability != Traversability.Impassable) && seen.Add(next)) open.Enqueue(next);
		}
		return null;
	}
}
}
