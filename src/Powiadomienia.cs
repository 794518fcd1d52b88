using UnityEngine;

/// <summary>
/// The scrolling list that holds the notification rows.
/// </summary>
public class Powiadomienia : MonoBehaviour
{
}
