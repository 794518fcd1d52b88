/*
 * Plain serializable holder of four float values, with no behaviour.
 */
using UnityEngine;

[System.Serializable]
public class Czasteczka
{
    public float przesunY;
    public float wielkosc;
    public float odchylenieX;
    public float KierunekX;
}
