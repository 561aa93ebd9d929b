/*
 * Adapter InAppController falls back to when no Google adapter exists. Its own StoreProducts hides
 * the base member rather than overriding it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Stub in app adapter.
/// </summary>
public class StubInAppAdapter : BaseInAppAdapter {
    
    public List<object> StoreProducts { get; set; }
}
