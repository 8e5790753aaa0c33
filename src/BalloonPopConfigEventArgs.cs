using System;
using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// EventArgs class for EVENT dispatch
/// </summary>
public class BalloonPopConfigEventArgs : EventArgs
{
    /// <summary>
    /// Set once in the constructor; handlers receive the object that finished mode setup.
    /// </summary>
    public readonly GameObject gameobject;
    public BalloonPopConfigEventArgs(GameObject go)
    {
        this.gameobject = go;
    }
}
