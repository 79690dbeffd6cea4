/*
 * Checks the state machine against a shared log of enter, execute, exit and check calls: the order
 * of one Run, which transition fires when several could, and switching by name with TransitionTo.
 */
using System.Collections.Generic;
using Xunit;

public class FsmTests
{
	List<string> log = new List<string>();

	FSMstate State(string name)
	{
		return new FSMstate(name, () => log.Add(name + " enter"), () => log.Add(name + " execute"), () => log.Add(name + " exit"));
	}

	[Fact]
	public void FirstRunEntersInitialStateAndExecutesBeforeChecking()
	{
		FSMsystem fsm = new FSMsystem();
		FSMstate a = State("a"), b = State("b");
		fsm.AddState(a);
		fsm.AddState(b);
		fsm.initialState = a;
		fsm.AddTransition(new FSMtransition(a, b, () => { log.Add("check"); return true; }));
		// Before the first Run the current state is an empty name, even with the initial state
		// set.
		Assert.Equal("", fsm.CurrentState);
		fsm.Run();
		// Within one Run the check follows the execute, and the new state is entered but not
		// executed until a later Run.
		Assert.Equal(new[] { "a enter", "a execute", "check", "a exit", "b enter" }, log);
		Assert.Equal("b", fsm.CurrentState);
	}

	[Fact]
	public void AnyStateTransitionsComeFirstAndOnlyTheFirstSatisfiedFires()
	{
		FSMsystem fsm = new FSMsystem();
		// These states have null actions and none is added with AddState, yet transitions still
		// reach them.
		FSMstate a = new FSMstate("a", null, null, null), b = new FSMstate("b", null, null, null), c = new FSMstate("c", null, null, null);
		fsm.initialState = a;
		bool toC = false;
		fsm.AddTransition(new FSMtransition(a, b, () => true));
		fsm.AddTransition(new FSMtransition(c, () => toC));
		fsm.AddTransition(new FSMtransition(b, () => true));
		fsm.Run();
		Assert.Equal("b", fsm.CurrentState);
		toC = true;
		fsm.Run();
		Assert.Equal("c", fsm.CurrentState);
		// From c only the any-state transitions apply, and the one added first wins.
		fsm.Run();
		Assert.Equal("c", fsm.CurrentState);
	}

	[Fact]
	public void TransitionToByNameExitsThenEnters()
	{
		FSMsystem fsm = new FSMsystem();
		FSMstate a = State("a"), b = State("b");
		fsm.AddState(a);
		fsm.AddState(b);
		fsm.initialState = a;
		fsm.Run();
		log.Clear();
		fsm.TransitionTo("b");
		Assert.Equal(new[] { "a exit", "b enter" }, log);
		Assert.Equal("b", fsm.CurrentState);
		// A name that matches no added state throws.
		Assert.ThrowsAny<System.Exception>(() => fsm.TransitionTo("nowhere"));
	}
}
