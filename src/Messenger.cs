using System;
using System.Collections.Generic;

/// <summary>
/// Named messages: every listener added under a name gets what is broadcast under it.
/// </summary>
public static class Messenger {
    private static Dictionary<string, Delegate> _eventTable = new Dictionary<string, Delegate> ( );

    public static void AddListener<T>(string pEventType, Callback<T> pHandler) {
        Delegate _listeners;
        _eventTable.TryGetValue ( pEventType, out _listeners );
        _eventTable [ pEventType ] = Delegate.Combine ( _listeners, pHandler );
    }

    public static void Broadcast<T>(string pEventType, T pArg1) {
        Delegate _listeners;
        if ( _eventTable.TryGetValue ( pEventType, out _listeners ) ) {
            ( (Callback<T>)_listeners ) ( pArg1 );
        }
    }

    public static void Cleanup() {
        _eventTable.Clear ( );
    }
}
