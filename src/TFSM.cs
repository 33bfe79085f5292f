using System;
using System.Collections.Generic;

/// <summary>A client of the state machine keeps its own current and previous state.</summary>
public interface ITFSMClient
{
	TFSMState CurrentState { get; set; }
	TFSMState PreviousState { get; set; }
}

/// <summary>
/// One state of a client type. ExecuteStateLogic returns null to stay, or the type of the state to
/// switch to. A state holds no data of its own: one instance serves every client of its type.
/// </summary>
public abstract class TFSMState
{
	public virtual void PrepareToExecute(ITFSMClient obj) { }
	public virtual Type ExecuteStateLogic(ITFSMClient obj) { return null; }
	public virtual void ExecutionDone(ITFSMClient obj) { }
}

/// <summary>
/// The game's state machine: states are registered per client type, and every client (many
/// customers at once) is driven through its own current state by SetState and Execute.
/// </summary>
public class TFSM
{
	static TFSM instance;

	public static TFSM Instance
	{
		get
		{
			if (instance == null)
				instance = new TFSM();
			return instance;
		}
	}

	readonly Dictionary<Type, Dictionary<Type, TFSMState>> states = new Dictionary<Type, Dictionary<Type, TFSMState>>();

	public void RegisterState<T>(Type clientType) where T : TFSMState, new()
	{
		Dictionary<Type, TFSMState> clientStates;
		if (!states.TryGetValue(clientType, out clientStates))
			states[clientType] = clientStates = new Dictionary<Type, TFSMState>();
		if (!clientStates.ContainsKey(typeof(T)))
			clientStates[typeof(T)] = new T();
	}

	/// <summary>Ends the current state, remembers it as the previous one and prepares the new one.</summary>
	public void SetState(ITFSMClient client, Type stateType)
	{
		TFSMState next = GetState(client.GetType(), stateType);
		if (client.CurrentState != null)
			client.CurrentState.ExecutionDone(client);
		client.PreviousState = client.CurrentState;
		client.CurrentState = next;
		next.PrepareToExecute(client);
	}

	/// <summary>Runs the current state's logic once and switches when it names another state.</summary>
	public void Execute(ITFSMClient client)
	{
		if (client.CurrentState == null)
			return;
		Type next = client.CurrentState.ExecuteStateLogic(client);
		if (next != null)
			SetState(client, next);
	}

	TFSMState GetState(Type clientType, Type stateType)
	{
		for (Type t = clientType; t != null; t = t.BaseType)
		{
			Dictionary<Type, TFSMState> clientStates;
			TFSMState state;
			if (states.TryGetValue(t, out clientStates) && clientStates.TryGetValue(stateType, out state))
				return state;
		}
		throw new KeyNotFoundException("State " + stateType.Name + " is not registered for " + clientType.Name);
	}
}
