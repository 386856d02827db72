/*
 * Serializable holder for one audio clip, so Unity can save and edit it as an inspector entry.
 */
using System;
using UnityEngine;

[Serializable]
public class MenuMusicClass
{
    public AudioClip clip;
}
