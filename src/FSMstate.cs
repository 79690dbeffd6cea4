/*
 * Holds a named state's enter, per-run and exit callbacks; any of them may be null, and FSMsystem
 * skips null ones.
 */
using UnityEngine;

public class FSMstate
{
    public string name;
    public FSMstate(string name, Action onEnter, Action execute, Action onExit)
    {
        this.name = name;
        OnEnter = onEnter;
        OnExit = onExit;
        Execute = execute;
    }
    public Action OnEnter;
    public Action OnExit;
    public Action Execute;
}
