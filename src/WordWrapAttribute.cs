using UnityEngine;

/// <summary>
/// Marks a string field whose inspector text box wraps long lines (dialogue text).
/// </summary>
public class WordWrapAttribute : PropertyAttribute {
}
