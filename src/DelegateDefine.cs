using FairyGUI;
using UnityEngine;

/// <summary>
/// Holds shared delegate types; VoidCallee takes no arguments and returns nothing.
/// </summary>
public class DelegateDefine
{
    /// <summary>
    /// 通用的
    /// </summary>
    public delegate void VoidCallee();
}
