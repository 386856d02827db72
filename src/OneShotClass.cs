/*
 * Serializable entry pairing a name with one audio clip for inspector editing.
 */
using System;
using UnityEngine;

[Serializable]
public class OneShotClass
{
    public string nombre;
    public AudioClip clip;
}
