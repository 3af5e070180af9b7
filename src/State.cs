/*
 * Base state whose enter, update and exit hooks do nothing until overridden.
 */
using UnityEngine;

public class State<T>
{
    public virtual void Start(T obj){ }
    public virtual void Update(T obj) { }
    public virtual void End(T obj) { }
}
