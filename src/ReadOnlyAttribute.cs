using UnityEngine;

// Use this attribute to display serialized variables as read-only in the
// inspector
public class ReadOnlyAttribute : PropertyAttribute {}
