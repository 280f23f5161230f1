/*
 * Holds the inspector-assigned interactive tables and finds the client controller with a given
 * index among the client tables and photo zones.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TablesManager : LocalSingletonBehaviour<TablesManager> {
    private ClientController _currentClient;

    [SerializeField]
    private List<InteractiveObject> tables;

    public List<InteractiveObject> Tables { get { return tables; } }

    public override void DoAwake() {
        base.DoAwake();
    }

    /// <summary>
    /// Scans the tables in order and returns the first ClientController whose Index matches, or
    /// null. _currentClient keeps the last controller examined, even when nothing matched.
    /// </summary>
    public ClientController FindCurrentClient(int index) {
        for (int i = 0, length = tables.Count; i < length; i++) {
            InteractiveObject table = tables[i];
            if (table is ClientTable) {
                _currentClient = (table as ClientTable).ClientController;
                if (_currentClient.Index == index) {
                    return _currentClient;
                }
            }
            if (table is PhotoZone) {
                _currentClient = (table as PhotoZone).ClientController;
                if (_currentClient.Index == index) {
                    return _currentClient;
                }
            }
        }
        return null;
    }
}
