/*
 * Pairs a Language string with a float Size, marked Serializable for serialization.
 */
using System;

[Serializable]
public struct SizeByLanguage
{
    public string Language;
    public float Size;
}
