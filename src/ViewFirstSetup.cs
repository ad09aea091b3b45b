using UnityEngine;
using CoreSystem;

/// <summary>
/// インベントリ直前セットアップ
/// </summary>
public abstract class ViewFirstSetup : MonoBehaviour
{

}
