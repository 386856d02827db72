/*
 * Serializable entry pairing a name with a clip and a separate AudioSource reference.
 */
using System;
using UnityEngine;

[Serializable]
public class LoopsClass
{
    public string nombre;
    public AudioClip clip;

    public AudioSource miAudioSource;
}
