/*
 * Serializable holder for a key name that starts as an empty string rather than null.
 */
using System;

/// <summary>
/// Простая модель для определения ключей.
/// </summary>
[Serializable]
public class Key
{
    public string Name;
    
    public Key()
    {
        Name = string.Empty;
    }
}
