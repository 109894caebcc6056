/*
 * Extension methods on any object that read its runtime type's full name or its assembly's
 * version, throwing InvalidOperationException when either is missing.
 */
using System;

// ReSharper disable once CheckNamespace
namespace DataExtensionToolbox
{
    public static class AssemblyTypeHelpers
    {
        public static Version GetVersion(this object obj) =>
            obj.GetType().Assembly.GetName().Version ?? throw new InvalidOperationException($"Type with name {obj.GetFullName()} has no version.");

        // ReSharper disable once RedundantNameQualifier
        public static string GetFullName(this object obj) =>
            obj.GetType().FullName ?? throw new InvalidOperationException($"Type {obj} has no name.");
    }
}
