/*
 * Links a source state to a target state under a predicate; the two-argument constructor builds an
 * any-state transition with no source and sets fromAny.
 */
using UnityEngine;

public class FSMtransition
{
    public FSMtransition(FSMstate from, FSMstate to, Predicate satisfied)
    {
        this.from = from;
        this.to = to;
        this.satisfied = satisfied;
        fromAny = false;
    }

    public FSMtransition(FSMstate to, Predicate satisfied)
    {
        from = null;
        this.to = to;
        this.satisfied = satisfied;
        fromAny = true;
    }

    public FSMstate from;
    public FSMstate to;
    public Predicate satisfied;
    public bool fromAny;
}
