/*
 * Runs one State<T> at a time against a fixed owner. SetCurrentState installs the first state
 * without calling Start; ChangeState then calls End on it, so a state must be set first.
 */
using UnityEngine;

public class StateMachine<T>
{
    public State<T> current_State;
    T obj;

    public StateMachine(T _obj)
    {
        obj = _obj;
    }
    
    public void SetCurrentState(State<T> _obj)
    {
        current_State = _obj;
    }

    public void StateUpdate()
    {
        if(current_State != null)
        {
            current_State.Update(obj);
        }
    }

    public void ChangeState(State<T> _obj)
    {
        current_State.End(obj);
        current_State = _obj;
        current_State.Start(obj);
    }

    public State<T> GetState()
    {
        return current_State;
    }
}
