/*
 * Typed access to remote variables keyed by TVariable. It can get and set a value of a type chosen
 * by the caller, push a set of keys with SendVariables, and add, remove or clear change handlers
 * per key.
 */
using System;
using System.Collections.Generic;

namespace com.telrania.dice.legends.service.network.api
{
    public interface IRemoteVariableProxy<TVariable>
    {
        void AddVariableChangedHandler<T>(TVariable variable, Action<T> handler);
        void RemoveVariableChangedHandler<T>(TVariable variable, Action<T> handler);
        void ClearHandlers();
        T GetVariable<T>(TVariable variable);
        void SetVariable<T>(TVariable variable, T value);
        void SendVariables(IEnumerable<TVariable> variables);
    }
}
