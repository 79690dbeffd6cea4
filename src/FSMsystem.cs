/*
 * Runs a finite state machine. States are registered by AddState and transitions by AddTransition.
 * On first use Run enters the initial state, and each Run then runs the current state's Execute
 * and fires at most one transition. Transitions from any state are tested before those from the
 * current state, and the first satisfied one wins. currentState and the cached list of outgoing
 * transitions change together only inside TransitionTo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FSMsystem
{
    public FSMsystem()
    {
        states = new List<FSMstate>();
        // Keyed by state reference, since FSMstate does not override equality, so two states with
        // the same name keep separate lists.
        transitions = new Dictionary<FSMstate, List<FSMtransition>>();
        checkTransitions = new List<FSMtransition>();
        anyStateTransition = new List<FSMtransition>();
    }

    List<FSMstate> states;
    Dictionary<FSMstate, List<FSMtransition>> transitions;

    /// <summary>
    /// Holds the current state's outgoing transitions and is the same list object stored in
    /// transitions, so later AddTransition calls for that state show up here.
    /// </summary>
    List<FSMtransition> checkTransitions;
    List<FSMtransition> anyStateTransition;


    public void AddState(FSMstate s)
    {
        states.Add(s);
    }

    public void AddTransition(FSMtransition t)
    {
        // Any-state transitions ignore from and go to a separate list that is checked on every
        // Run.
        if (t.fromAny)
        {
            anyStateTransition.Add(t);
            return;
        }
        if (!transitions.ContainsKey(t.from))
        {
            transitions.Add(t.from, new List<FSMtransition>());
        }
        transitions[t.from].Add(t);
    }

    public FSMstate initialState;

    FSMstate currentState;
    /// <summary>
    /// Returns an empty string until the first Run or a name-based transition has set a state.
    /// </summary>
    public string CurrentState
    {
        get
        {
            if (currentState == null)
                return String.Empty;
            else
                return currentState.name;
        }
    }

    public bool debug;

    public void Run()
    {
        // initialState must be set before the first Run; entering it calls its OnEnter before its
        // Execute runs.
        if (currentState == null)
            TransitionTo(initialState);

        // Execute runs before transitions are tested, so if it transitions itself, the checks
        // below then test the new state's lists in the same call.
        if (currentState.Execute != null)
            currentState.Execute();

        // These fire even when the machine is already in the target state, which runs that state's
        // OnExit and OnEnter again.
        foreach (FSMtransition t in anyStateTransition)
        {
            if (t.satisfied())
            {
                TransitionTo(t.to);
                return;
            }
        }

        foreach (FSMtransition t in checkTransitions)
        {
            if (t.satisfied())
            {
                TransitionTo(t.to);
                return;
            }
        }
    }

    void TransitionTo(FSMstate to)
    {
        string prev = currentState != null ? currentState.name : string.Empty;

        if (debug) Debug.Log("transition from " + prev + " to: " + to.name);

        if (currentState != null && currentState.OnExit != null)
            currentState.OnExit();

        currentState = to;
        if (currentState.OnEnter != null)
            currentState.OnEnter();
        // A state with no outgoing transitions gets an empty list, so Run's second loop does
        // nothing.
        if (transitions.ContainsKey(currentState))
        {
            checkTransitions = transitions[currentState];
        }
        else
        {
            checkTransitions = new List<FSMtransition>();
        }
    }

    //Can be used to reset FSM
    public void TransitionTo(string to)
    {
        // Matches by exact name among states added with AddState; Find returns null for an unknown
        // name.
        FSMstate newState = states.Find(x => x.name.Equals(to));
        TransitionTo(newState);
    }
}
