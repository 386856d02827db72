/*
 * Serializable entry pairing a name with three audio clips, kept together as one inspector item.
 */
using System;
using UnityEngine;

[Serializable]
public class Random3Class
{
    public string nombre;
    public AudioClip clip1;
    public AudioClip clip2;
    public AudioClip clip3;
}
