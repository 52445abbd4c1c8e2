/*
 * Builds the skater's move state machine and picks which move to enter for a given state ID. Init
 * registers every move group under its state IDs and then enters "idle", so it must run before any
 * other state change. PickState handles ambiguous IDs: from the moves sharing an ID, it drops
 * trailing ones whose level is below the skater's level, then picks one at random from those left.
 */
using System;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class SkaterFSM : AMFSM<ASkater, AMove>
{
    public IdleMoves idleMoves = new IdleMoves();
    public RollingMoves rollingMoves = new RollingMoves();
    public AccelerationMoves accelerationMoves = new AccelerationMoves();
    public JumpMoves jumpMoves = new JumpMoves();
    public GrindMoves grindMoves = new GrindMoves();
    public AirMoves airMoves = new AirMoves();
    public LandMoves landMoves = new LandMoves();
    public SpecialMoves specialMoves = new SpecialMoves();
    public CrashMoves crashMoves = new CrashMoves();
    public FallMoves fallMoves = new FallMoves();
    public WinMoves winMoves = new WinMoves();

    public void Init(ASkater skater)
    {
        // The base state machine is initialised first, because AddStates and ChangeTo below work
        // on the states it sets up.
        base.Init(skater, null);
        AddStates<IdleMove>(idleMoves.Ordered);
        AddStates<RollingMove>(rollingMoves.Ordered);
        AddStates<AccelerationMove>(accelerationMoves.Ordered);
        AddStates<JumpMove>(jumpMoves.Ordered);
        AddStates<GrindMove>(grindMoves.Ordered);
        AddStates<AirMove>(airMoves.Ordered);
        AddStates<LandMove>(landMoves.Ordered);
        AddStates<SpecialMove>(specialMoves.Ordered);
        AddStates<CrashMove>(crashMoves.Ordered);
        AddStates<FallMove>(fallMoves.Ordered);
        // Win moves are added through their plain list; every other group is added in its Ordered
        // sequence.
        AddStates<WinMove>(winMoves.list);
        // "idle" must have been registered by one of the groups above, or PickState logs a warning
        // and finds no move.
        ChangeTo("idle");
        Singleton<Platform>.Instance.Log("SkaterFSM Init complete");
    }

    public override AMove PickState(string stateID)
    {
        if (!states.ContainsKey(stateID) || states[stateID].Count == 0)
        {
            Singleton<Platform>.Instance.LogWarning("No states available that have the ID: " + stateID);
            return null;
        }
        IList<AMove> availableStates = states[stateID];

        int count = availableStates.Count - 1;
        // Scans from the last move backwards and stops at the first one whose level is at least
        // the skater's. With levels [1, 2, 3] and skater level 2, the scan stops at once, count
        // stays 2, and any of the three can be chosen.
        foreach (AMove move in availableStates.Reverse())
        {
            if (entity.level > move.level)
                count--;
            else break;
        }

        // If every move is below the skater's level, count reaches -1; Next(0) then returns 0, so
        // the first move is used.
        int index = new Random().Next(count + 1);
        return availableStates[index];
    }
}
