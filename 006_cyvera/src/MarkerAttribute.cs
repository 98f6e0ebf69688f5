/*
 * An empty marker attribute for classes, structs, interfaces, delegates, methods, properties,
 * fields and events.
 */
using System;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Delegate)]
internal sealed class MarkerAttribute : Attribute
{
}
