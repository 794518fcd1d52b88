using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The notification centre: the notifications and the rows that show them, by the same index.
/// </summary>
public class CentrumPowiadomien : MonoBehaviour
{
    public List<Listy> Wiadomosci = new List<Listy>();
    public List<GameObject> PoleList = new List<GameObject>();
}
