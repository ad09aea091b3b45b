using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using CoreSystem;
using CoreSystem.Control;
using CoreSystem.Expander;

/// <summary>
/// ロード禁止、モーダルパネル、アクティブにするパネルに付けるビヘイビアの上に乗っけるビヘイビア
/// </summary>
public abstract class ViewTagBase : ViewBase
{
}
